/*
 * Sells four consumable power-ups for 100 coins each and shows how many of each the player owns.
 * Each buy method checks the balance, increments the item's count, takes the coins and refreshes
 * that item's label; when coins fall short it opens the coin tab of the payment screen instead.
 */
using UnityEngine;

public class PowerUpPanel : BaseShopPanel {
	public UILabel numberMissileBox;
    public UILabel numberHealthPotion;
    public UILabel numberHeadStart;
    public UILabel numberDoubleReward;

	/// <summary>
	/// The counts are shown as "Currently owned: " followed by the stored value.
	/// </summary>
	public void init() {
        numberMissileBox.text = "Currently owned: " + ProfileManager.userProfile.numberMissileBox;
        numberHealthPotion.text = "Currently owned: " + ProfileManager.userProfile.numberHealthPotion;
        numberHeadStart.text = "Currently owned: " + ProfileManager.userProfile.numberHeadStart;
        numberDoubleReward.text = "Currently owned: " + ProfileManager.userProfile.numberDoubleReward;
	}

    /// <summary>
    /// For example, with 250 coins one purchase raises the count by 1 and leaves 150; with exactly
    /// 100 the purchase still goes through and leaves 0.
    /// </summary>
    public void buyMissileBox() {
        if (ProfileManager.userProfile.coin >= 100)
        {
            ProfileManager.userProfile.numberMissileBox.setValue(ProfileManager.userProfile.numberMissileBox + 1);
            ProfileManager.userProfile.coin.setValue(ProfileManager.userProfile.coin - 100);
            numberMissileBox.text = "Currently owned: " + ProfileManager.userProfile.numberMissileBox;
        }
        else
        {
            // Nothing is charged on this path; the scene changes to the payment screen's coin tab.
            PaymentMenu.loadPaymentMenu(PaymentMenu.PAYMENT_TYPE.COIN);
        }
    }

    public void buyHealthPotion() {
        if (ProfileManager.userProfile.coin >= 100)
        {
            ProfileManager.userProfile.numberHealthPotion.setValue(ProfileManager.userProfile.numberHealthPotion + 1);
            ProfileManager.userProfile.coin.setValue(ProfileManager.userProfile.coin - 100);
            numberHealthPotion.text = "Currently owned: " + ProfileManager.userProfile.numberHealthPotion;
        }
        else
        {
            PaymentMenu.loadPaymentMenu(PaymentMenu.PAYMENT_TYPE.COIN);
        }
    }

    public void buyHeadStart() {
        if (ProfileManager.userProfile.coin >= 100)
        {
            ProfileManager.userProfile.numberHeadStart.setValue(ProfileManager.userProfile.numberHeadStart + 1);
            ProfileManager.userProfile.coin.setValue(ProfileManager.userProfile.coin - 100);
            numberHeadStart.text = "Currently owned: " + ProfileManager.userProfile.numberHeadStart;
        }
        else
        {
            PaymentMenu.loadPaymentMenu(PaymentMenu.PAYMENT_TYPE.COIN);
        }
    }

    public void buyDoubleReward() {
        if (ProfileManager.userProfile.coin >= 100)
        {
            ProfileManager.userProfile.numberDoubleReward.setValue(ProfileManager.userProfile.numberDoubleReward + 1);
            ProfileManager.userProfile.coin.setValue(ProfileManager.userProfile.coin - 100);
            numberDoubleReward.text = "Currently owned: " + ProfileManager.userProfile.numberDoubleReward;
        }
        else
        {
            PaymentMenu.loadPaymentMenu(PaymentMenu.PAYMENT_TYPE.COIN);
        }
    }
}
