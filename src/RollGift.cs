/*
 * A paid or free spin picks a weighted random gift, then scrolls a row of slots to reveal it.
 * OnClick takes 250 coins or the free roll, and RollGiftMachine chooses the gift and sets speed to
 * 1500. Update slides every slot left, wrapping any that pass deadLine to the back of the row, and
 * when the chosen gift's slot wraps its look is copied into the result slot. After item 0 wraps a
 * third time the row slows to 50, stops once the result slot is near x 0, grants the gift and
 * saves the profile. isRolling and isFreeRoll are static and shared.
 */
using System;
using UnityEngine;

public class RandomExtent {
	
	/// <summary>
	/// In-place Fisher–Yates shuffle: Next(n--) picks k from 0 to the old n minus one, then swaps
	/// it with the new last index, so arrays of length 0 or 1 are left unchanged.
	/// </summary>
	public static void Shuffle<T>(T[] array) {
		int n = array.Length;
		System.Random rnd = new System.Random();
		while (n > 1) { 
			int k = rnd.Next(n--); 
			T temp = array[n];
			array[n] = array[k];
			array[k] = temp;
		}
	}
}

public class RollGift : MonoBehaviour {
	private enum Gift
	{
		Coin100, Coin300, Coin1000, Coin3000, Fuel, Zombie100, Zombie300, Zombie1000, Zombie3000, HeadStart, HPBox, Ammo, X2, None
	};
	
	public GameObject                  freeLookCamera;
	public GameObject                  parentGameObj;
	public UILabel                     buttonSpinText;
	public GameObject[]                items;
	
	private UIButton                   btnSpin;
	private int                        lastItem;
	private int                        countRoll;
	private float                      speed;
	private bool                       stop;
	private UISprite                   resultSlot;
	private UILabel                    resultSlotText;
	private Gift                       aGift;
	/// <summary>
	/// 999 marks the deadline as not yet measured; because it is static, once set from the first
	/// layout it is kept for every later enable.
	/// </summary>
	private static float               deadLine = 999f;
	public static bool                 isRolling;
	public static bool                 isFreeRoll;
	
	void Start ()
	{
		lastItem       = items.Length - 1;
		countRoll      = 0;
		speed          = 0f;
		stop           = true;
		isRolling      = false;
		btnSpin        = GetComponent<UIButton>();
		if(isFreeRoll) {
			buttonSpinText.text   = "FREE";
		} else {
			buttonSpinText.text   = "250";
		}
	}
	
	void OnEnable ()
	{
		freeLookCamera.SetActive(false);
		
		lastItem   = items.Length - 1;
		if(deadLine == 999f) {
			deadLine = items[0].transform.localPosition.x - 555f; // 555 = distance of items[0] and deadline
		}
		// shuffle gift slots
		RandomExtent.Shuffle(items);
		for(int i = 0; i < items.Length; i++) {
			var temp = items[i].transform.localPosition;
			// Slots are laid out 210 apart starting 555 right of the deadline; e.g. with the first
			// item at x 0, deadLine is -555 and slots sit at 0, 210, 420 and so on.
			temp.x   = deadLine + 555f + 210*i;
			items[i].transform.localPosition = temp;
		}
		// Whichever item lands at index 9 after the shuffle becomes the result slot whose sprite
		// and label are overwritten to show the gift.
		resultSlot        = items[9].GetComponentInChildren<UISprite>();
		resultSlotText    = items[9].GetComponentInChildren<UILabel>();
		aGift = Gift.None;
	}
	
	
	void Update ()
	{
		// logic check when is rolling and slow down
		if(stop && isRolling)
		{
			// is stopping
			if(speed <= 50f && items[9].transform.localPosition.x < 1f)
			{
				// Stopping needs the floor speed of 50 and the result slot left of x 1; the gift
				// is granted once here, then the profile is saved and the button re-enabled.
				speed     = 0f;
				isRolling = false;
				stop      = false;
				countRoll = 0;
				
				switch(aGift)
				{
				case Gift.Coin100:
					ProfileManager.userProfile.coin.setValue(ProfileManager.userProfile.coin + 100);
					break;
				case Gift.Coin300:
					ProfileManager.userProfile.coin.setValue(ProfileManager.userProfile.coin + 300);
					break;
				case Gift.Coin1000:
					ProfileManager.userProfile.coin.setValue(ProfileManager.userProfile.coin + 1000);
					break;
				case Gift.Coin3000:
					ProfileManager.userProfile.coin.setValue(ProfileManager.userProfile.coin + 3000);				
					break;
				case Gift.Fuel:
					// Fuel sets the value to 10 rather than adding to it.
					ProfileManager.userProfile.fuel.setValue(10);
					break;
				case Gift.Zombie100:
					ProfileManager.userProfile.zombie.setValue(ProfileManager.userProfile.zombie + 100);
					break;
				case Gift.Zombie300:
					ProfileManager.userProfile.zombie.setValue(ProfileManager.userProfile.zombie + 300);	
					break;
				case Gift.Zombie1000:
					ProfileManager.userProfile.zombie.setValue(ProfileManager.userProfile.zombie + 1000);
					break;
				case Gift.Zombie3000:
					ProfileManager.userProfile.zombie.setValue(ProfileManager.userProfile.zombie + 3000);						
					break;
				case Gift.HeadStart:					
					ProfileManager.userProfile.numberHeadStart.setValue(ProfileManager.userProfile.numberHeadStart + 1);
					break;
				case Gift.HPBox:
					ProfileManager.userProfile.numberHealthPotion.setValue(ProfileManager.userProfile.numberHealthPotion + 1);
					break;
				case Gift.Ammo:
					ProfileManager.userProfile.numberMissileBox.setValue(ProfileManager.userProfile.numberMissileBox + 1);					
					break;
				case Gift.X2:
					ProfileManager.userProfile.numberDoubleReward.setValue(ProfileManager.userProfile.numberDoubleReward + 1);
					break;
				}
				
				ProfileManager.saveAll();
				buttonSpinText.text = "250";
				btnSpin.isEnabled = true;
			}
			else
			{
				// slow down
				speed -= 122f * Time.deltaTime;
				// At 122 per second, slowing from 1500 to the floor of 50 takes about 11.9 s.
				if(speed < 50f) {
					speed = 50f;
				}
			}
		}
		
						
		// roll item
		if(speed > 0f)
		{
			for(int i = 0; i < items.Length; i++)
			{	
				var tempPos = items[i].transform.localPosition;
				tempPos.x  -= speed * Time.deltaTime;
				if(tempPos.x <= deadLine) // out of screen
				{
					// Items are matched to the gift by GameObject name equal to the enum name, so
					// the prize's sprite and label are copied into the result slot as that item
					// wraps.
					if(items[i].name.Equals(aGift.ToString())) {
						resultSlot.atlas      = items[i].GetComponentInChildren<UISprite>().atlas;
						resultSlot.spriteName = items[i].GetComponentInChildren<UISprite>().spriteName;
						resultSlotText.text   = items[i].GetComponentInChildren<UILabel>().text;
					}
					
					// The wrapped item goes 210 to the right of the current last item and becomes
					// the new last, keeping the row evenly spaced.
					items[i].transform.localPosition = items[lastItem].transform.localPosition + Vector3.right*210f;
					lastItem = i;
					
				}
				else
				{
					items[i].transform.localPosition = tempPos;
				}
				
				// Counted only on the pass where item 0 itself wraps; stop is triggered on the third.
				if(lastItem == 0 && tempPos.x <= deadLine)
				{
					countRoll++;
					if(countRoll == 3) // after item[0] out deadline 3 times
					{
						stop = true;
					}
				}					
			}
					
		}
		
	}
	
	void OnClick() {
		if(isRolling == false) {
			if(isFreeRoll) {				
				isFreeRoll = false;
				// Stores the current time in ticks under this key when the free roll is spent.
				PlayerPrefs.SetString("occsgo", DateTime.Now.Ticks.ToString());
				PlayerPrefs.Save();
				RollGiftMachine();
			}
			else {
				// Without 250 coins the click does nothing and no spin starts.
				if(ProfileManager.userProfile.coin >= 250) {
					ProfileManager.userProfile.coin.setValue(ProfileManager.userProfile.coin - 250);
					ProfileManager.saveAll();
					RollGiftMachine();
				}
			}
		}
	}
	
	void RollGiftMachine()
	{
		btnSpin.isEnabled = false;
		// Roll is 0 to 99, so the odds per 100 are 12 each for Coin100, Zombie100, HeadStart,
		// Ammo, HPBox and X2, 10 for Coin300, 11 for Zombie300, 2 each for Coin1000 and
		// Zombie1000, and 1 each for Coin3000, Zombie3000 and Fuel.
		int roll = UnityEngine.Random.Range(0, 100);
		if(roll < 12)
		{
			aGift = Gift.Coin100;
		}	
		
		if(roll >= 12 && roll < 24)
		{
			aGift = Gift.Zombie100;
		}
		
		if(roll >= 24 && roll < 36)
		{
			aGift = Gift.HeadStart;
		}
		
		if(roll >= 36 && roll < 48)
		{
			aGift = Gift.Ammo;
		}
		
		if(roll >= 48 && roll < 60)
		{
			aGift = Gift.HPBox;
		}
		
		if(roll >= 60 && roll < 72)
		{
			aGift = Gift.X2;
		}
		
		if(roll >= 72 && roll < 82)
		{
			aGift = Gift.Coin300;
		}
		
		if(roll >= 82 && roll < 93)
		{
			aGift = Gift.Zombie300;
		}
		
		if(roll >= 93 && roll < 95)
		{
			aGift = Gift.Coin1000;
		}
		
		if(roll >= 95 && roll < 97)
		{
			aGift = Gift.Zombie1000;
		}
		
		if(roll == 97)
		{
			aGift = Gift.Coin3000;
		}
		
		if(roll == 98)
		{
			aGift = Gift.Zombie3000;
		}
		
		if(roll == 99)
		{
			aGift = Gift.Fuel;
		}
		
		Debug.Log(aGift);		
	
		isRolling = true;
		// Clearing stop lets Update roll at full speed until item 0 wraps a third time and sets
		// stop again.
		stop      = false;
		speed = 1500f;
	}
}
