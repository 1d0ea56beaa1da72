/*
 * Shows which chapters are unlocked, lets the player select one, and sells chapters 2 and 3 for
 * zombies. init copies the profile's unlock flags onto paired locked and unlocked sprites, then
 * reselects the last played map. chooseMap_2 and chooseMap_3 either select an unlocked map or open
 * the shared confirm dialog, recording the pending chapter in mapNeedUnlock. unlockMap then reads
 * that field to charge the price, or sends the player to the zombie payment screen when the
 * balance is short. Every selection goes through selectMap, which updates MenuData.selected_map,
 * the saved last played map and the highlight label together.
 */
using UnityEngine;

public class ChooseMapPanel : BaseShopPanel {
    public UISprite map2_unlocked;
    public UISprite map2_locked;

    public UISprite map3_unlocked;
    public UISprite map3_locked;

    public UISprite chooseMapDialog;
    public UILabel unlockNotice;
    public UILabel unlockPrice;

    public UILabel[] selectLabel;

    /// <summary>
    /// Chapter the confirm dialog is offering; set by chooseMap_2 or chooseMap_3 and read by
    /// unlockMap when the player confirms.
    /// </summary>
    private MenuData.MAP mapNeedUnlock;
	
	/// <summary>
	/// Each locked/unlocked sprite pair is toggled so that exactly one of the two is visible,
	/// matching the saved unlock flag.
	/// </summary>
	public void init () {
        if (ProfileManager.userProfile.isMap2_Unlocked)
        {
            map2_unlocked.gameObject.SetActive(true);
            map2_locked.gameObject.SetActive(false);
        }
        else
        {
            map2_unlocked.gameObject.SetActive(false);
            map2_locked.gameObject.SetActive(true);
        }


        if (ProfileManager.userProfile.isMap3_Unlocked)
        {
            map3_unlocked.gameObject.SetActive(true);
            map3_locked.gameObject.SetActive(false);
        }
        else
        {
            map3_unlocked.gameObject.SetActive(false);
            map3_locked.gameObject.SetActive(true);
        }
        // The saved lastPlayedMap is passed straight through as a map index, so it must be 0, 1 or
        // 2 to light one of the selection labels.
        selectMap(ProfileManager.userProfile.lastPlayedMap);

    }

    public void chooseMap_1()
    {
        selectMap(0);
    }

    /// <summary>
    /// Three outcomes: select the map when it is unlocked, offer it for 3000 zombies in the full
    /// version, or otherwise offer the full version.
    /// </summary>
    public void chooseMap_2()
    {
        if (ProfileManager.userProfile.isMap2_Unlocked)
        {
            selectMap(1);
        }
        else if (ProfileManager.userProfile.isFullVersion)
        {
            chooseMapDialog.gameObject.SetActive(true);
            unlockNotice.text = "Do you want to unlock\n chapter 2?";
            unlockPrice.text = "3000";
            mapNeedUnlock = MenuData.MAP.CHAPTER_2;
        }
        else
        {
            // mapNeedUnlock is not set here, so confirming this dialog runs unlockMap with
            // whatever value the field already holds; its default branch is the one that calls
            // MenuData.buyFullVersion.
            chooseMapDialog.gameObject.SetActive(true);
            unlockNotice.text = "Buy full version to\nunlock this feature?";
            unlockPrice.text = "GET";
        }
    }

    public void chooseMap_3()
    {
        if (ProfileManager.userProfile.isMap3_Unlocked)
        {
            selectMap(2);
        }
        else if (ProfileManager.userProfile.isFullVersion)
        {
            chooseMapDialog.gameObject.SetActive(true);
            unlockNotice.text = "Do you want to unlock\n chapter 3?";
            unlockPrice.text = "5000";
            mapNeedUnlock = MenuData.MAP.CHAPTER_3;
        }
        else
        {
            chooseMapDialog.gameObject.SetActive(true);
            unlockNotice.text = "Buy full version to\nunlock this feature?";
            unlockPrice.text = "GET";
        }
    }

    /// <summary>
    /// The price checked here must match the text shown by chooseMap_2 or chooseMap_3. For example,
    /// with 3500 zombies, confirming chapter 2 shows the map, selects it, sets the flag and leaves
    /// 500 zombies; with 2000 zombies nothing is charged and the zombie payment screen loads
    /// instead.
    /// </summary>
    public void unlockMap() {
        switch (mapNeedUnlock)
        {
            case MenuData.MAP.CHAPTER_2:
                if (ProfileManager.userProfile.zombie >= 3000)
                {
                    map2_unlocked.gameObject.SetActive(true);
                    map2_locked.gameObject.SetActive(false);
                    selectMap(1);
                    ProfileManager.userProfile.isMap2_Unlocked.setValue(true);
                    ProfileManager.userProfile.zombie.setValue(ProfileManager.userProfile.zombie - 3000);
                }
                else
                {
                    PaymentMenu.loadPaymentMenu(PaymentMenu.PAYMENT_TYPE.ZOMBIE);
                }
                break;
            case MenuData.MAP.CHAPTER_3:
                if (ProfileManager.userProfile.zombie >= 5000)
                {
                    map3_unlocked.gameObject.SetActive(true);
                    map3_locked.gameObject.SetActive(false);
                    selectMap(2);
                    ProfileManager.userProfile.isMap3_Unlocked.setValue(true);
                    ProfileManager.userProfile.zombie.setValue(ProfileManager.userProfile.zombie - 5000);
                }
                else
                {
                    PaymentMenu.loadPaymentMenu(PaymentMenu.PAYMENT_TYPE.ZOMBIE);
                }
                break;
            default:
                MenuData.buyFullVersion();
                break;
        }
        // The dialog closes in every branch, including the one that leaves for the payment screen.
        chooseMapDialog.gameObject.SetActive(false);
        // Flushes the unlock flag, the new balance and lastPlayedMap to PlayerPrefs storage.
        PlayerPrefs.Save();
    }

    public void closeUnlockMap() {
        chooseMapDialog.gameObject.SetActive(false);
    }

    /// <summary>
    /// The index doubles as the MAP enum value and the selectLabel index, so the labels must be
    /// ordered like the maps; an index outside the array hides every label.
    /// </summary>
    private void selectMap(int map) {
        MenuData.selected_map = (MenuData.MAP)map;
        ProfileManager.userProfile.lastPlayedMap.setValue(map);

        for (int i = 0; i < selectLabel.Length; i++)
        {
            if (i == map)
            {
                selectLabel[i].gameObject.SetActive(true);
            }
            else
            {
                selectLabel[i].gameObject.SetActive(false);
            }
        }
    }
}
