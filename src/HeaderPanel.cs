/*
 * Drives the shop header: the coin, zombie and fuel displays, plus fuel regeneration over time.
 * init draws the starting values and caches coin and zombie. Update then regenerates fuel against
 * the saved lastGenFuel timestamp, shows the countdown to the next unit, and redraws the coin and
 * zombie labels only when the profile values differ from the cache. The button handlers play a
 * click and open the payment scene, an external page or the options; all of them except rateUs
 * return at once while RollGift.isRolling is set.
 */
using UnityEngine;

public class HeaderPanel : BaseShopPanel {
	public UILabel coinLabel;
	public UILabel zombieLabel;
	public UILabel minuteLabel;
    public UILabel secondLabel;

    public UISprite timeSprite;

	public UISprite fuelSprite;

	/// <summary>
	/// Last coin and zombie values written to the labels; Update compares against them, so the text
	/// is rebuilt only on change.
	/// </summary>
	private int tempCoin;
	private int tempZombie;

	public void init() {
        // Fuel runs from 0 to 10, so dividing by 10f gives the 0 to 1 fill, e.g. 4 fuel fills 0.4
        // of the bar.
        fuelSprite.fillAmount = ProfileManager.userProfile.fuel / 10f;
        // The "n" format with zero decimals prints the whole number with group separators, e.g.
        // 12345 as 12,345 in an English culture.
        coinLabel.text = string.Format("{0:n00}", ProfileManager.userProfile.coin);
        tempCoin = ProfileManager.userProfile.coin;
        zombieLabel.text = string.Format("{0:n00}", ProfileManager.userProfile.zombie);
        tempZombie = ProfileManager.userProfile.zombie;
	}

	public void Update() {
        // At full fuel no timer is shown and no regeneration happens; the regeneration clock is held
        // at now, so it starts when the tank drops below full.
        if (ProfileManager.userProfile.fuel == 10)
        {
            ProfileManager.userProfile.lastGenFuel.setValue(System.DateTime.Now);
            timeSprite.gameObject.SetActive(false);
            fuelSprite.fillAmount = 1;
        }
        else
        {
            timeSprite.gameObject.SetActive(true);
            System.TimeSpan elapsed = new System.TimeSpan(System.DateTime.Now.Ticks - ProfileManager.userProfile.lastGenFuel.Data.Ticks);
            // The cast applies to TotalSeconds before the division, so this is integer division:
            // 2.5 intervals elapsed yields 2 units, and the half interval remains on the clock.
            int gainedFuel = (int)elapsed.TotalSeconds / MenuData.FUEL_REGEN_DELTA;
            if (gainedFuel > 0)
            {
                int remain = ProfileManager.userProfile.fuel + gainedFuel;
                // Regeneration caps at 10, e.g. 9 fuel plus 3 gained stores 10.
                if (remain > 10)
                {
                    remain = 10;
                }
                ProfileManager.userProfile.fuel.setValue(remain);
                // The clock moves on by the whole intervals, so leftover seconds count toward the next unit.
                ProfileManager.userProfile.lastGenFuel.setValue(ProfileManager.userProfile.lastGenFuel.Data.AddSeconds(gainedFuel * MenuData.FUEL_REGEN_DELTA));

                fuelSprite.fillAmount = ProfileManager.userProfile.fuel / 10f;
            }

            // Countdown equals one interval minus the time since lastGenFuel. Only its Minutes and
            // Seconds components are printed, each as two digits.
            System.TimeSpan time = new System.TimeSpan(System.TimeSpan.FromSeconds(MenuData.FUEL_REGEN_DELTA).Ticks - (System.DateTime.Now.Ticks - ProfileManager.userProfile.lastGenFuel.Data.Ticks));

            minuteLabel.text = string.Format("{0:00}", time.Minutes);
            secondLabel.text = string.Format("{0:00}", time.Seconds);
        }

        if (tempCoin != ProfileManager.userProfile.coin)
        {
            coinLabel.text = string.Format("{0:n00}", ProfileManager.userProfile.coin);
            tempCoin = ProfileManager.userProfile.coin;
        }
        if (tempZombie != ProfileManager.userProfile.zombie)
        {
            zombieLabel.text = string.Format("{0:n00}", ProfileManager.userProfile.zombie);
            tempZombie = ProfileManager.userProfile.zombie;
        }
    }

	/// <summary>
	/// Puts the payment screen on its coin tab; buyMoreZombie and buyMoreFuel do the same for their
	/// own tabs.
	/// </summary>
	public void buyMoreCoin() {
		if(RollGift.isRolling) return;
		menu.soundManager.playClick();
        PaymentMenu.loadPaymentMenu(PaymentMenu.PAYMENT_TYPE.COIN);
        Debug.Log("Buy coin");
	}

	public void buyMoreZombie() {
		if(RollGift.isRolling) return;
		menu.soundManager.playClick();
        PaymentMenu.loadPaymentMenu(PaymentMenu.PAYMENT_TYPE.ZOMBIE);
        Debug.Log("Buy zombie");
	}

	public void buyMoreFuel() {
		if(RollGift.isRolling) return;
		menu.soundManager.playClick();
        PaymentMenu.loadPaymentMenu(PaymentMenu.PAYMENT_TYPE.FUEL);
        Debug.Log("Buy fuel");
	}

	public void openLeaderboard() {
		if (RollGift.isRolling) return;
		menu.soundManager.playClick();
		Debug.Log("Open leaderboard");
		Application.OpenURL("market://details?id=com.example.game");
    }

    public void openMoreGames()
    {
        if (RollGift.isRolling) return;
        menu.soundManager.playClick();
		Application.OpenURL("market://details?id=com.example.game");
    }

    public void openShare() {
        if (RollGift.isRolling) return;
        menu.soundManager.playClick();
		Application.OpenURL("https://www.facebook.com/sharer/sharer.php?u=https://play.google.com/store/apps/details?id=com.example.game");
    }

	public void rateUs() {
		menu.soundManager.playClick();
		Application.OpenURL("market://details?id=com.example.game");
    }

    /// <summary>
    /// Any open case panel is closed before the options open.
    /// </summary>
    public void openOption()
    {
        if (RollGift.isRolling) return;
        menu.CloseOpenCasePanel();
        menu.soundManager.playClick();
        menu.openOption();
    }
}
