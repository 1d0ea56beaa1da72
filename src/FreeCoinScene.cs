/*
 * Runs the free-reward screen, where watching rewarded ads banks view counts that are traded for a
 * fixed ladder of rewards. Opening the scene tries to play an ad at once; a finished ad grants one
 * random small prize and adds one view. Update shows only the button for the profile's current
 * rewardID, with a views/required label. SaveReward grants that tier, deducts its cost and
 * advances rewardID. The static isNeedUpdate flag is set after each profile change and tells
 * Update to refresh the buttons.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class FreeCoinScene : MonoBehaviour
{
	public UILabel[]			numberViewLabel;
	public UIButton[]			receiveButton;
	public UISprite				dialog;
	public UILabel				message;
	
	[HideInInspector]
	public bool					isShowDialog = true;
	
	/// <summary>
	/// Because this field is static, it stays set across reloads of this scene; it starts true so
	/// the first Update builds the buttons.
	/// </summary>
	private static bool			isNeedUpdate = true;

	void Awake()
	{
		// Sets normal game speed whatever timeScale was before; the profile is loaded here because
		// Update reads it.
		Time.timeScale = 1;

		ProfileManager.init ();

		AdsManager.hideBanner ();
	}

	void Start()
	{
		ViewAds ();
	}

	void Update()
	{
		if (isNeedUpdate) {

			// Only the button whose index equals rewardID is shown, so rewards are claimed
			// strictly in order. For example, with rewardID 2 only button 2 is visible and its
			// label reads views/5.
			for (int i=0; i<this.receiveButton.Length; i++)
			{
				if (i != ProfileManager.userProfile.rewardID)
				{
					this.receiveButton[i].gameObject.SetActive (false);
				}
				else
				{
					this.receiveButton[i].gameObject.SetActive (true);
					
					numberViewLabel[i].text = ProfileManager.userProfile.numberViewVideo + "/" + FreeCoinScene.GetRequiredNumberView (i);
					
					// The button is drawn as disabled until enough views are banked;
					// FreeCoinButton.OnClick checks the view count on its own.
					this.receiveButton[i].SetState(ProfileManager.userProfile.numberViewVideo >= FreeCoinScene.GetRequiredNumberView (i) ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
				}
			}
		}
	}
	
	public void ViewAds()
	{
		// When no ad is ready, the player sees only the no-connection dialog and no view is
		// counted.
		if (Advertisement.IsReady()) 
		{			
			ShowOptions options = new ShowOptions();
			options.resultCallback = (result =>
			                          {
				switch (result)
				{
				case ShowResult.Failed:
					showDialog("No internet connection!");
					break;
				case ShowResult.Skipped:
					showDialog("Unfortunately, an error has occured. You haven't received reward!");
					break;
				case ShowResult.Finished:

					// Range with int arguments returns an int from 0 to 99, so each of the four
					// branches below has a 25% chance.
					float ram = UnityEngine.Random.Range (0, 100);
					
					if (ram < 25)
					{
						ProfileManager.userProfile.coin.setValue(ProfileManager.userProfile.coin + 100);
						this.showDialog("You have received 100 coins");
					}
					else if (ram < 50)
					{
						ProfileManager.userProfile.zombie.setValue(ProfileManager.userProfile.zombie + 100);
						this.showDialog("You have received 100 zombie medals");
					}									
					else if (ram < 75)
					{
						// Fuel is capped at 10; at the cap the dialog still reports a pack, but
						// nothing is added.
						if (ProfileManager.userProfile.fuel < 10)
						{
							ProfileManager.userProfile.fuel.setValue(ProfileManager.userProfile.fuel + 1);
						}
						this.showDialog("You have received 1 fuel packs");
					}
					else
					{
						ProfileManager.userProfile.missiles.missiles[0].number += 5;
						// The missile count is changed in place on the list, so saveMissileData is
						// called right after the edit.
						ProfileManager.userProfile.saveMissileData();
						this.showDialog("You have received 5 missiles (Type: AA-13 Arrow)");
					}

					// Every finished ad banks one view toward the reward ladder, whatever the
					// prize.
					ProfileManager.userProfile.numberViewVideo.setValue(ProfileManager.userProfile.numberViewVideo + 1);

					FreeCoinScene.isNeedUpdate = true;

					ProfileManager.saveAll();

					break;
				}
			}
			);


			Advertisement.Show (null, options);
		}
		else
		{
			showDialog("No internet connection");
		}
	}


	public void back()
	{
		AutoFade.LoadLevel("Shop");
	}
	
	
	public void showDialog(string text)
	{
		dialog.gameObject.SetActive(true);
		message.text = text;
		this.isShowDialog = true;
	}
	
	public void closeDialog()
	{
		this.dialog.gameObject.SetActive (false);
		this.isShowDialog = false;
	}

	/// <summary>
	/// Number of views each reward id costs; ids outside 0–12 cost 0. For example, id 3 needs 10
	/// views.
	/// </summary>
	public static int GetRequiredNumberView(int id)
	{
		int result = 0;
		switch (id) {
		case 0: {
			result = 1;
		} break;
		case 1: {
			result = 3;
		} break;
		case 2: {
			result = 5;
		} break;
		case 3: {
			result = 10;
		} break;
		case 4: {
			result = 15;
		} break;
		case 5: {
			result = 20;
		} break;
		case 6: {
			result = 10;
		} break;
		case 7: {
			result = 15;
		} break;
		case 8: {
			result = 20;
		} break;
		case 9: {
			result = 20;
		} break;
		case 10: {
			result = 15;
			} break;
		case 11: {
			result = 30;
		} break;
		case 12: {
			result = 50;
		} break;				
		}

		return result;
	}

	/// <summary>
	/// Dialog text for each reward id, matching what SaveReward grants; ids outside 0–12 give an
	/// empty message.
	/// </summary>
	public static string	GetRewardMessage(int id)
	{
		string result = string.Empty;
		switch (id) {
		case 0: {
			result = "You have received 2 fuel packs";
			} break;
		case 1: {
			result = "You have received 4 fuel packs";
			} break;
		case 2: {
			result = "You have received 10 fuel packs";
			} break;
		case 3: {
			result = "You have received 20 missiles";
		} break;
		case 4: {
			result = "You have received 50 missiles";
			} break;
		case 5: {
			result = "You have received 100 missiles";
			} break;
		case 6: {
			result = "You have received 20 nitro tanks";
			} break;
		case 7: {
			result = "You have received 50 nitro tanks";
			} break;
		case 8: {
			result = "You have received 100 nitro tanks";
			} break;
		case 9: {
			result = "You have received 10 medic kits";
			} break;
		case 10: {
			result = "You have received 1000 zombie heads";
		} break;
		case 11: {
			result = "You have received 5000 zombie heads";
		} break;
		case 12: {
			result = "You have received 10000 zombie heads";
		} break;			
		}
		
		return result;		
	}

	/// <summary>
	/// Grants the reward for id, then spends its views and advances rewardID so the next tier's
	/// button appears. It does not check the view count itself, so callers must.
	/// </summary>
	public static void	SaveReward(int id)
	{
		switch (id) {
		case 0: {
			int tmp = ProfileManager.userProfile.fuel;
			tmp += 2;
			// Fuel is capped at 10: for example, fuel 7 plus 4 gives 11, which is stored as 10.
			if (tmp > 10)
			{
				tmp = 10;
			}
			ProfileManager.userProfile.fuel.setValue(tmp);
			} break;
		case 1: {
			int tmp = ProfileManager.userProfile.fuel;
			tmp += 4;
			if (tmp > 10)
			{
				tmp = 10;
			}
			ProfileManager.userProfile.fuel.setValue(tmp);
			} break;
		case 2: {
			int tmp = ProfileManager.userProfile.fuel;
			tmp += 10;
			if (tmp > 10)
			{
				tmp = 10;
			}
			ProfileManager.userProfile.fuel.setValue(tmp);
			} break;
		case 3: {
			ProfileManager.userProfile.missiles.missiles[0].number += 20;
			ProfileManager.userProfile.saveMissileData();
			} break;
		case 4: {
			ProfileManager.userProfile.missiles.missiles[0].number += 50;
			ProfileManager.userProfile.saveMissileData();
			} break;
		case 5: {
			ProfileManager.userProfile.missiles.missiles[0].number += 100;
			ProfileManager.userProfile.saveMissileData();
			} break;
		case 6: {
			ProfileManager.userProfile.numberHeadStart.setValue(ProfileManager.userProfile.numberHeadStart+20);
			} break;
		case 7: {
			ProfileManager.userProfile.numberHeadStart.setValue(ProfileManager.userProfile.numberHeadStart+50);
			} break;
		case 8: {
			ProfileManager.userProfile.numberHeadStart.setValue(ProfileManager.userProfile.numberHeadStart+100);
			} break;
		case 9: {
			ProfileManager.userProfile.numberHealthPotion.setValue(ProfileManager.userProfile.numberHealthPotion+10);
			} break;
		case 10: {
			ProfileManager.userProfile.zombie.setValue(ProfileManager.userProfile.zombie+1000);
			} break;
		case 11: {
			ProfileManager.userProfile.zombie.setValue(ProfileManager.userProfile.zombie+5000);
			} break;
		case 12: {
			ProfileManager.userProfile.zombie.setValue(ProfileManager.userProfile.zombie+10000);
			} break;
		}

		int requiredNumberView = GetRequiredNumberView (id);

		// For example, 12 banked views minus the 10 that id 3 costs leaves 2 toward the next
		// reward.
		ProfileManager.userProfile.numberViewVideo.setValue(ProfileManager.userProfile.numberViewVideo - requiredNumberView);

		ProfileManager.userProfile.rewardID.setValue(ProfileManager.userProfile.rewardID+1);

		ProfileManager.saveAll();

		FreeCoinScene.isNeedUpdate = true;
	}
}
