/*
 * Runs the payment scene, a tabbed screen for buying coins, zombies or fuel through Android in-app
 * purchases and for redeeming gift codes. Other scenes call loadPaymentMenu, which stores the
 * wanted tab in the static paymentType before loading the scene; Start then sets up the gift code
 * system and opens that tab through choosePanel. The tab buttons change paymentType and call
 * choosePanel again, while Update keeps the current tab's button disabled and sends Escape back to
 * the shop. Redeemed gift codes arrive in onGiftCodeResultReceived, which credits the profile and
 * saves it.
 */
using UnityEngine;
#region
using com.dev.util.giftcode;
#endregion

public class PaymentMenu : MonoBehaviour {
	public enum PAYMENT_TYPE {
		FUEL,
		COIN,
		ZOMBIE,
		GIFT_CODE
	}

	public GiftCodeResourcesManager resourcesManager;

	public SoundManager soundManager;

	/// <summary>
	/// Being static, the value survives the scene load, which lets the caller of loadPaymentMenu
	/// choose the tab that Start opens.
	/// </summary>
	public static PAYMENT_TYPE paymentType = PAYMENT_TYPE.COIN;

	public GameObject gold;
	public GameObject zombie;
	public GameObject fuel;

	public UIButton buyGoldButton;
	public UIButton buyZombieButton;
	public UIButton buyFuelButton;
	public UIButton giftcode;


    /// <summary>
    /// Makes sure the settings and profile exist even when this scene is the first one loaded; the
    /// gift code callback and SoundManager read them.
    /// </summary>
    void Awake()
    {
        ProfileManager.init();    
    }

	/// <summary>
	/// The gift code setup runs first, so choosePanel can show or hide the gift code GUI through
	/// IsVisible.
	/// </summary>
	void Start() {

		GiftCodeManager.initParams(GiftCodeData.SCREEN_ORIENTATION.LANDSCAPE,1);
		GiftCodeManager.initGUI(resourcesManager);
		GiftCodeManager.bindCallback(new GiftCodeManager.GIFT_CODE_CALLBACK(onGiftCodeResultReceived));
		GiftCodeManager.IsVisible = false;

		choosePanel();
        AdsManager.showBanner();
	}
	
	/// <summary>
	/// Called by Unity's immediate-mode GUI every GUI event; whether anything is drawn is governed
	/// by GiftCodeManager.IsVisible.
	/// </summary>
	void OnGUI() {
		GiftCodeManager.drawGiftCodeGUI();
	}

	/// <summary>
	/// All four tab buttons are reset every frame and the current tab's button is disabled again,
	/// so the highlight follows paymentType without any extra bookkeeping.
	/// </summary>
	void Update() {
		if(Input.GetKeyUp(KeyCode.Escape)) {
			back();
			return;
		}

		buyGoldButton.state = UIButton.State.Normal;
		buyZombieButton.state = UIButton.State.Normal;
		buyFuelButton.state = UIButton.State.Normal;
		giftcode.state = UIButton.State.Normal;

		switch (paymentType) {
			case PAYMENT_TYPE.FUEL:
				buyFuelButton.state = UIButton.State.Disabled;
				break;
			case PAYMENT_TYPE.COIN:
				buyGoldButton.state = UIButton.State.Disabled;
				break;
			case PAYMENT_TYPE.ZOMBIE:
				buyZombieButton.state = UIButton.State.Disabled;
				break;
			case PAYMENT_TYPE.GIFT_CODE:
				giftcode.state = UIButton.State.Disabled;
				break;
		}
	}

	/// <summary>
	/// The tab must be stored before the scene load, because Start in the new scene reads it.
	/// </summary>
	public static void loadPaymentMenu(PAYMENT_TYPE type) {
		paymentType = type;
        AutoFade.LoadLevel("Payment");
	}

	/// <summary>
	/// Each buy method only starts a store purchase for one product identifier; no balance is
	/// changed in this class.
	/// </summary>
	public void buyGold_1() {
		Debug.Log("Buy gold 1");
		AndroidPaymentHandler.purchaseProduct("com.example.game.coin_pack_1");
	}

	public void buyGold_2() {
		Debug.Log("Buy gold 2");
		AndroidPaymentHandler.purchaseProduct("com.example.game.coin_pack_2");
	}

	public void buyGold_3() {
		Debug.Log("Buy gold 3");
		AndroidPaymentHandler.purchaseProduct("com.example.game.coin_pack_3");
	}

	public void buyGold_4() {
		Debug.Log("Buy gold 4");
		AndroidPaymentHandler.purchaseProduct("com.example.game.coin_pack_4");
    }

    public void buyZombie_1() {
		Debug.Log("Buy Zombie 1");
		AndroidPaymentHandler.purchaseProduct("com.example.game.zombie_pack_1");
    }

    public void buyZombie_2() {
		Debug.Log("Buy Zombie 2");
		AndroidPaymentHandler.purchaseProduct("com.example.game.zombie_pack_2");
    }

    public void buyZombie_3() {
		Debug.Log("Buy Zombie 3");
		AndroidPaymentHandler.purchaseProduct("com.example.game.zombie_pack_3");
    }

    public void buyZombie_4() {
		Debug.Log("Buy Zombie 4");
		AndroidPaymentHandler.purchaseProduct("com.example.game.zombie_pack_4");
    }
    public void buyFuel() {
		Debug.Log("Buy Fuel");
		AndroidPaymentHandler.purchaseProduct("com.example.game.fuel_refill");
    }

    /// <summary>
    /// Escape and the back button both always return to the Shop scene, whatever scene opened this
    /// one.
    /// </summary>
    public void back() {
        AutoFade.LoadLevel("Shop");
    }

	public void loadFreeScene() {
		AutoFade.LoadLevel("FreeCoin");
	}

	public void chooseBuyGoldPanel() {
		paymentType = PAYMENT_TYPE.COIN;
		choosePanel();
	}

	public void chooseBuyZombiePanel() {
		paymentType = PAYMENT_TYPE.ZOMBIE;
		choosePanel();
	}

	public void chooseBuyFuelPanel() {
		paymentType = PAYMENT_TYPE.FUEL;
		choosePanel();
	}

	public void chooseGiftCodePanel() {
		paymentType = PAYMENT_TYPE.GIFT_CODE;
		choosePanel();	
	}

	/// <summary>
	/// Everything is hidden first so that only one tab's content shows; the gift code tab has no
	/// GameObject and is shown through IsVisible.
	/// </summary>
	private void choosePanel() {
		fuel.gameObject.SetActive(false);
		gold.gameObject.SetActive(false);
		zombie.gameObject.SetActive(false);

		GiftCodeManager.IsVisible = false;

		switch (paymentType) {
			case PAYMENT_TYPE.FUEL:
				fuel.gameObject.SetActive(true);
                    break;
			case PAYMENT_TYPE.COIN:
				gold.gameObject.SetActive(true);
                    break;
			case PAYMENT_TYPE.ZOMBIE:
				zombie.gameObject.SetActive(true);
                    break;
			case PAYMENT_TYPE.GIFT_CODE:
				GiftCodeManager.IsVisible = true;
                    break;
        }
    }

    /// <summary>
    /// Maps the result's opCode to a reward: 0 to 3 add 2000, 8000, 18000 or 40000 coins, 4 to 7
    /// add the same amounts in zombies, and 8 sets fuel to 10 rather than adding. Any other code
    /// changes nothing and returns an empty message, but the profile is still saved. A null result
    /// returns an empty string without saving.
    /// </summary>
    private string onGiftCodeResultReceived(GiftCodeResult result) {
		// Process redeem code result here!
		if(result != null) {
			GiftCodeData.logDebug(result.ToString());

			string msg = string.Empty;

			switch(result.opCode) {
				case 0:
					ProfileManager.userProfile.coin.setValue(ProfileManager.userProfile.coin + 2000);
					msg = "You have received 2000 coins";
					break;
                case 1:
                    ProfileManager.userProfile.coin.setValue(ProfileManager.userProfile.coin + 8000);
                    msg = "You have received 8000 coins";
                    break;
                case 2:
                    ProfileManager.userProfile.coin.setValue(ProfileManager.userProfile.coin + 18000);
                    msg = "You have received 18000 coins";
                    break;
                case 3:
                    ProfileManager.userProfile.coin.setValue(ProfileManager.userProfile.coin + 40000);
                    msg = "You have received 40000 coins";
                    break;
                case 4:
                    ProfileManager.userProfile.zombie.setValue(ProfileManager.userProfile.zombie + 2000);
                    msg = "You have received 2000 zombies";
                    break;
                case 5:
                    ProfileManager.userProfile.zombie.setValue(ProfileManager.userProfile.zombie + 8000);
                    msg = "You have received 8000 zombies";
                    break;
                case 6:
                    ProfileManager.userProfile.zombie.setValue(ProfileManager.userProfile.zombie + 18000);
                    msg = "You have received 18000 zombies";
                    break;
                case 7:
                    ProfileManager.userProfile.zombie.setValue(ProfileManager.userProfile.zombie + 40000);
                    msg = "You have received 40000 zombies";
                    break;
                case 8:
                    ProfileManager.userProfile.fuel.setValue(10);
                    msg = "You have received 10 fuel tank";
                    break;
			}

			ProfileManager.saveAll();
			return msg;
		} else {
			GiftCodeData.logDebug("Result is empty");
			return string.Empty;
		}
	}
}
