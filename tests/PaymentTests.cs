using UnityEngine;
using Xunit;

// The "Payment" scene: store tabs and packs (the billing stand-in answers unpaid), back and free coins.
public class PaymentTests : HostTest
{
    [Fact]
    public void StoreOpensOnTheAskedTabSwitchesTabsGrantsNothingUnpaidAndLeads()
    {
        Run("click HeaderPanel buyMoreZombie", "frames 1");
        Assert.Equal("Payment", Application.loadedLevelName);
        Assert.True(Shown("zombiePanel") && !Shown("coinPanel") && !Shown("fuelPanel"));
        Assert.Equal(UIButtonColor.State.Disabled, Get<UIButton>("buyZombieButton").state);

        Run("click PaymentMenu buyZombie_4", "click PaymentMenu chooseBuyFuelPanel", "click PaymentMenu buyFuel");
        Assert.True(Shown("fuelPanel") && !Shown("zombiePanel"));
        Assert.Equal(UIButtonColor.State.Normal, Get<UIButton>("buyZombieButton").state);
        Assert.Equal((0, 0, 10), ((int)Profile.coin, (int)Profile.zombie, (int)Profile.fuel));
        Assert.Empty(Player.guiLabels);

        // The gift-code tab shows the keypad GUI (its notice label) and none of the panels.
        Run("click PaymentMenu chooseGiftCodePanel");
        Assert.Equal(new[] { "" }, Player.guiLabels);
        Assert.False(Shown("coinPanel") || Shown("zombiePanel") || Shown("fuelPanel"));

        Run("click PaymentMenu back");
        Assert.Equal("Shop", Application.loadedLevelName);
        Run("click HeaderPanel buyMoreCoin", "click PaymentMenu loadFreeScene");
        Assert.Equal("FreeCoin", Application.loadedLevelName);
    }
}
