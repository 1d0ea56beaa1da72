/*
 * Runs the shop scene on a fresh profile, or on values set first with Save, then checks labels,
 * panels and saved Profile fields after clicks, keys and sliders. NewRun starts again from what
 * was stored, so tests can show that selections, purchases and the gift case's daily timer
 * persist. A purchase the player cannot afford opens the Payment scene, and paymentType names the
 * missing currency: coins, zombies or fuel. The tests also pin the numbers behind the screens,
 * such as 900 seconds per fuel unit, a fuel cap of 10, 100 coins per power-up and 250 coins per
 * paid spin.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 1-10 in the "Shop" scene, then the rules they rest on.
/// </summary>
public class ShopTests : HostTest
{
    [Fact]
    public void OpeningTheShopLoadsTheProfileFillsThePanelsAndOffersTheFreeCase()
    {
        // Two frames let the profile load and the panels fill before they are read.
        Run("frames 2");
        Assert.Equal("0", Text("coinLabel"));
        Assert.Equal("0", Text("zombieLabel"));
        // A new profile has a full tank: a fill of 1 means 10 of 10.
        Assert.Equal(1f, Get<UISprite>("fuelSprite").fillAmount);
        Assert.Equal("Jaguar IV", Text("carName"));
        Assert.True(Shown("carsPanel") && Shown("Car0") && !Shown("Car1"));
        Assert.Equal("FREE", Text("buttonSpinText"));
        // A new profile gets the free roll, and the case opens along with the shop.
        Assert.True(RollGift.isFreeRoll);
        Assert.Equal(1f, Find("SoundManager/backgroundMusic").GetComponent<AudioSource>().volume);
        Assert.True(Find("SoundManager/backgroundMusic").GetComponent<AudioSource>().isPlaying);
        Run("click HeaderPanel openOption");
        Assert.Equal(1f, Get<UISlider>("musicVolume").value);
        Assert.True(Shown("selectedSprite0") && !Shown("selectedSprite1"));
        Assert.Equal(MenuData.MAP.CHAPTER_1, MenuData.selected_map);
    }

    [Fact]
    public void BrowsingWrapsAroundShowsInfoAndSavesTheSelection()
    {
        // Car 8 is owned, so browsing to it saves it as the selection.
        Save(() => { Profile.cars.boughtCars[8] = true; Profile.saveCarData(); });
        // Back closes the free gift case, which hides the preview camera.
        Run("key Escape");
        // Over the cars, the camera faces along (0, -2, 6). On the gun panel it turns toward (2,
        // -1, 6) within 120 frames.
        Assert.True((Find("FreeLookCam").transform.forward - new Vector3(0f, -2f, 6f).normalized).sqrMagnitude < 1e-6f);
        // Prev from the first gun wraps to the last one, Gun7, and next wraps back to gun 0.
        Run("click Menu chooseGunPanel", "click Menu prev", "frames 120");
        Assert.True((Find("FreeLookCam").transform.forward - new Vector3(2f, -1f, 6f).normalized).sqrMagnitude < 1e-6f);
        Assert.Equal("Dark dragon", Text("gunName"));
        Assert.Equal(0.44f, Get<UISprite>("damageSprite").fillAmount, 2);
        // Not owned: the saved selection stays.
        Assert.Equal(-1, Profile.shop.selectedGun);
        Assert.True(Shown("gunsPanel") && Shown("Gun7") && !Shown("carsPanel"));
        // An item that is not owned disables the choose button and turns its label red.
        Assert.Equal(UIButtonColor.State.Disabled, Get<UIButton>("gunButton").state);
        Assert.Equal(Color.red, Get<UILabel>("gunButtonLabel").color);
        Run("click Menu next");
        Assert.Equal("Mekanika Uirapuru", Text("gunName"));
        Run("click Menu chooseArmorPanel", "click Menu next");
        Assert.Equal("Advance shield", Text("armorName"));
        // Browsing armor puts it on the preview car.
        Assert.True(Shown("Car0/Armor/Armor1"));
        Run("click Menu chooseMissilesPanel", "click Menu next");
        Assert.Equal("Currently owned: 0", Text("missileNumber"));
        // Prev from car 0 wraps to car 8, which is owned and so becomes the saved selection.
        Run("click Menu chooseCarsPanel", "click Menu prev");
        Assert.Equal("Destroyer", Text("carName"));
        NewRun();
        Run("frames 1");
        Assert.Equal("Destroyer", Text("carName"));
        // Only the owned car's selection was saved. The other types stay at -1.
        Assert.Equal(new[] { 8, -1, -1, -1 }, new[] { Profile.shop.selectedCar, Profile.shop.selectedArmor, Profile.shop.selectedGun, Profile.shop.selectedMissile });
    }

    [Fact]
    public void BuyingSpendsCoinsOnMissilesAndGunsAndZombiesOnCars()
    {
        Save(() => { Profile.coin.setValue(1000); Profile.zombie.setValue(700); });
        // A missile costs 5 coins, so 1000 - 5 = 995.
        Run("click Menu chooseMissilesPanel", "click Menu buyByCoinOnClick");
        Assert.Equal(995, (int)Profile.coin);
        Assert.Equal("Currently owned: 1", Text("missileNumber"));
        // Gun 0 costs 300 (995 - 695), and once it is bought its coin button hides.
        Run("click Menu chooseGunPanel", "click Menu buyByCoinOnClick", "frames 1");
        Assert.True(Profile.guns.guns[0].isBought);
        Assert.False(Shown("buyByCoin"));
        // Car 1 costs all 700 zombies and leaves the coins alone.
        Run("click Menu chooseCarsPanel", "click Menu next", "click Menu buyByZombieOnClick", "frames 1");
        Assert.Equal(0, (int)Profile.zombie);
        Assert.True(Profile.cars.boughtCars[1]);
        Assert.Equal(695, (int)Profile.coin);
        NewRun();
        Assert.True(Profile.cars.boughtCars[1] && Profile.guns.guns[0].isBought);
        Assert.Equal(1, Profile.missiles.missiles[0].number);
    }

    [Fact]
    public void FuelComesBackOneUnitPerRegenDeltaUpToTen()
    {
        // 1000 seconds have passed since the last unit. One 900-second delta gives 7 + 1 = 8, and
        // 100 seconds of the next delta have run.
        Save(() => { Profile.fuel.setValue(7); Profile.lastGenFuel.setValue(DateTime.Now.AddSeconds(-1000)); });
        Run("frames 1");
        Assert.Equal(900, MenuData.FUEL_REGEN_DELTA);
        Assert.Equal(8, (int)Profile.fuel);
        Assert.Equal(0.8f, Get<UISprite>("fuelSprite").fillAmount, 3);
        // The 800 seconds left show as 13 minutes and 20 seconds.
        Assert.Equal("13", Text("minuteLabel"));
        Assert.True(Shown("timeSprite"));
        // Ten hours hold 40 deltas, but fuel stops at 10, and the timer hides once the tank is
        // full.
        Save(() => Profile.lastGenFuel.setValue(DateTime.Now.AddHours(-10)));
        Run("frames 2");
        Assert.Equal(10, (int)Profile.fuel);
        Assert.False(Shown("timeSprite") || Shown("minuteLabel") || Shown("secondLabel"));
    }

    [Fact]
    public void PlayGoesThroughMapAndPowerUpsSpendsFuelAndLoadsTheMap()
    {
        // The tank has been full for an hour: Play's unit does not come back at once.
        Save(() => { Profile.numberHeadStart.setValue(1); Profile.shop.selectedGun = 3; Profile.lastGenFuel.setValue(DateTime.Now.AddHours(-1)); });
        // The first Play opens the map panel, and Back returns to the shop.
        Run("click Menu play");
        Assert.True(Shown("ChooseMapPanel") && !Shown("shopPanel"));
        Run("click Menu back");
        Assert.True(Shown("shopPanel") && !Shown("ChooseMapPanel"));
        Run("click Menu play", "click Menu play");
        Assert.True(Shown("PowerUpPanel"));
        // Back from the power-ups goes only to the map panel, so two Plays load the level.
        Run("click Menu back", "click Menu play", "click Menu play");
        Assert.Equal("ScenePlay", Application.loadedLevelName);
        // Play spends one unit, so 10 - 1 = 9.
        Assert.Equal(9, (int)Profile.fuel);
        // The head start is taken from the profile and switched on for the run.
        Assert.Equal(0, (int)Profile.numberHeadStart);
        Assert.True(GameData.isHeadStartEnable);
        // Saved gun 3 becomes Launcher, and with no armor chosen the armor is None.
        Assert.Equal(GameData.GunType.Launcher, GameData.gun);
        Assert.Equal(GameData.ArmorType.None, GameData.armor);
    }

    [Fact]
    public void WithoutFuelPlayOpensTheFuelStore()
    {
        Save(() => Profile.fuel.setValue(0));
        // With 0 fuel, the third Play opens Payment on the fuel tab instead of the level.
        Run("click Menu play", "click Menu play", "click Menu play");
        Assert.Equal("Payment", Application.loadedLevelName);
        Assert.Equal(PaymentMenu.PAYMENT_TYPE.FUEL, PaymentMenu.paymentType);
    }

    [Fact]
    public void BackFromTheShopOpensTheQuitPanel()
    {
        // The first Escape closes the free gift case, and the second opens the quit panel.
        Run("key Escape");
        Assert.False(Shown("QuitGamePanel"));
        Assert.False(Shown("panelOpenCase"));
        Run("key Escape");
        Assert.True(Shown("QuitGamePanel") && !Shown("HeaderPanel") && !Shown("FreeLookCam"));
        Run("click QuitGamePanel openCrazyMotor");
        // Opened pages are read back through Application.lastOpenedURL.
        Assert.Equal("http://games.example/d/index.php", Application.lastOpenedURL);
        Run("click QuitGamePanel closeQuit");
        Assert.True(Shown("HeaderPanel") && Shown("shopPanel") && !Shown("QuitGamePanel"));
        Run("key Escape", "click QuitGamePanel quit");
        // quitRequested records the quit call.
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void ChoosingAMapUnlocksChaptersForZombiesInTheFullVersionOnly()
    {
        Run("click Menu play", "click ChooseMapPanel chooseMap_2");
        Assert.Equal("Buy full version to\nunlock this feature?", Text("unlockNotice"));
        // In the free version, unlockMap opens the store page and chapter 2 stays locked.
        Run("click ChooseMapPanel unlockMap");
        Assert.Equal("http://store.example/d/index.php", Application.lastOpenedURL);
        Assert.False(Profile.isMap2_Unlocked);
        Save(() => { Profile.isFullVersion.setValue(true); Profile.zombie.setValue(3500); });
        Run("click ChooseMapPanel chooseMap_2");
        // In the full version, chapter 2 costs 3000 zombies (3500 - 3000 = 500) and becomes the
        // selected map.
        Assert.Equal("3000", Text("unlockPrice"));
        Run("click ChooseMapPanel unlockMap");
        Assert.True(Profile.isMap2_Unlocked && Shown("map2_unlocked") && !Shown("map2_locked"));
        Assert.Equal(500, (int)Profile.zombie);
        Assert.Equal(MenuData.MAP.CHAPTER_2, MenuData.selected_map);
        Assert.True(Shown("selectLabel1") && !Shown("selectLabel0"));
        // Chapter 3, with 500 zombies left, opens Payment on the zombie tab.
        Run("click ChooseMapPanel chooseMap_3", "click ChooseMapPanel unlockMap");
        Assert.Equal("Payment", Application.loadedLevelName);
        Assert.Equal(PaymentMenu.PAYMENT_TYPE.ZOMBIE, PaymentMenu.paymentType);
    }

    [Fact]
    public void PowerUpsCostOneHundredCoinsEach()
    {
        Save(() => Profile.coin.setValue(250));
        // Two power-ups at 100 each leave 250 - 200 = 50.
        Run("click Menu play", "click Menu play", "click PowerUpPanel buyMissileBox", "click PowerUpPanel buyDoubleReward");
        Assert.Equal(50, (int)Profile.coin);
        Assert.Equal("Currently owned: 1", Text("numberMissileBox"));
        Assert.Equal(1, (int)Profile.numberDoubleReward);
        // The potion's 100 is more than the 50 left, so nothing is bought and Payment opens on the
        // coin tab.
        Run("click PowerUpPanel buyHealthPotion");
        Assert.Equal(0, (int)Profile.numberHealthPotion);
        Assert.Equal("Payment", Application.loadedLevelName);
        Assert.Equal(PaymentMenu.PAYMENT_TYPE.COIN, PaymentMenu.paymentType);
    }

    [Fact]
    public void OptionsApplySavesCancelLeavesAndFeedbackOpensTheStorePage()
    {
        // Apply saves both volumes and tilt control, then closes back to the guns panel.
        Run("click Menu chooseGunPanel", "click HeaderPanel openOption", "slider musicVolume 0.25", "slider soundVolume 0.5", "click OptionPanel chooseTilt", "click OptionPanel applyOption", "frames 1");
        Assert.False(ProfileManager.settings.touchControl);
        Assert.Equal(0.25f, (float)ProfileManager.settings.musicVolume);
        Assert.Equal(0.5f, (float)ProfileManager.settings.sfxVolume);
        Assert.Equal(0.25f, Find("SoundManager/backgroundMusic").GetComponent<AudioSource>().volume);
        Assert.True(Shown("gunsPanel") && !Shown("OptionPanel"));
        // Cancel keeps sensitivity at 1 and tilt control.
        Run("click HeaderPanel openOption", "slider sensitivity 0.1", "click OptionPanel chooseTilt", "click OptionPanel cancelOption");
        Assert.Equal(1f, (float)ProfileManager.settings.sensitivity);
        Assert.False(ProfileManager.settings.touchControl);
        Run("click HeaderPanel openOption", "click OptionPanel feedback");
        Assert.Equal("market://details?id=com.example.game", Application.lastOpenedURL);
        Assert.True(Shown("selectedSprite0") && !Shown("selectedSprite1"));
    }

    [Fact]
    public void HeaderButtonsOpenTheStoreTabsAndThePages()
    {
        Run("click HeaderPanel openShare");
        Assert.StartsWith("https://www.facebook.com/sharer", Application.lastOpenedURL);
        // Fuel opens Payment on the fuel tab.
        Run("click HeaderPanel buyMoreFuel");
        Assert.Equal("Payment", Application.loadedLevelName);
        Assert.Equal(PaymentMenu.PAYMENT_TYPE.FUEL, PaymentMenu.paymentType);
    }

    [Fact]
    public void TheGiftCaseSpinsFreeOnceADayThenFor250CoinsAndPaysOnePrize()
    {
        Save(() => Profile.fuel.setValue(5));
        int[] before = Prizes();
        // The first click is the free spin. A second click 10 frames in does not stop it.
        Run("click RollGift", "frames 10", "click RollGift");
        Assert.True(RollGift.isRolling);
        Run("frames 4000");
        Assert.False(RollGift.isRolling);
        Assert.Equal("250", Text("buttonSpinText"));
        // Exactly one prize count grew, which is the single prize paid.
        Assert.Single(Prizes().Where((n, i) => n > before[i]));
        NewRun();
        Run("frames 1");
        // After the day's free spin, the case no longer opens with the shop.
        Assert.False(Shown("panelOpenCase"));
        Save(() => Profile.coin.setValue(249));
        // 249 coins are one short of a paid spin, so the click starts nothing.
        Run("click Menu caseClick", "frames 1", "click RollGift");
        Assert.Equal("250", Text("buttonSpinText"));
        Assert.False(RollGift.isRolling);
        Save(() => Profile.coin.setValue(260));
        Run("click RollGift");
        Assert.True(RollGift.isRolling);
        // The paid spin costs 250, so 260 - 250 = 10.
        Assert.Equal(10, (int)Profile.coin);
        // The stored ticks are set 25 hours back, more than a day, so the next run offers the free
        // spin again.
        PlayerPrefs.SetString("occsgo", DateTime.Now.AddHours(-25).Ticks.ToString());
        NewRun();
        Run("frames 1");
        Assert.Equal("FREE", Text("buttonSpinText"));
    }

    // Coins and the other prizes, as the gift case pays them.
    private static int[] Prizes()
    {
        return new int[] { Profile.coin, Profile.zombie, Profile.fuel, Profile.numberHeadStart, Profile.numberHealthPotion, Profile.numberMissileBox, Profile.numberDoubleReward };
    }

    [Fact]
    public void TheFreeVersionLocksTheUpperItemsBehindTheFullVersionButton()
    {
        // From missile 0, four nexts reach missile 4, which is locked in the free version. Prev
        // goes back to missile 3, which has its coin button.
        Run("click Menu chooseMissilesPanel", "click Menu next", "click Menu next", "click Menu next", "click Menu next");
        Assert.True(Shown("buyFullversion") && !Shown("buyByCoin"));
        Run("click Menu prev");
        Assert.True(Shown("buyByCoin") && !Shown("buyFullversion"));
        // Three prevs wrap from gun 0 to gun 7, 6, then 5, which is locked.
        Run("click Menu chooseGunPanel", "click Menu prev", "click Menu prev", "click Menu prev");
        Assert.True(Shown("buyFullversion"));
        Run("click Menu chooseArmorPanel", "click Menu next", "click Menu next");
        Assert.True(Shown("buyFullversion") && !Shown("buyByZombie"));
        // Five prevs wrap from car 0 to car 8 and then down to car 4, which is locked.
        Run("click Menu chooseCarsPanel", "click Menu prev", "click Menu prev", "click Menu prev", "click Menu prev", "click Menu prev");
        Assert.True(Shown("buyFullversion"));
        Run("click Menu buyFullVersion");
        Assert.Equal("http://store.example/d/index.php", Application.lastOpenedURL);
        Save(() => Profile.isFullVersion.setValue(true));
        Run("frames 1");
        Assert.True(Shown("buyByZombie") && !Shown("buyFullversion"));
        // With the full version, the car is bought with zombies, at 12000.
        Assert.Equal("12000", Text("buyByZombieLabel"));
    }

    [Fact]
    public void AShortBalanceOpensTheStoreOnTheMatchingTab()
    {
        // With 0 coins, buying a missile opens Payment on the coin tab.
        Run("click Menu chooseMissilesPanel", "click Menu buyByCoinOnClick");
        Assert.Equal(PaymentMenu.PAYMENT_TYPE.COIN, PaymentMenu.paymentType);
        // With 0 zombies, car 1 opens Payment on the zombie tab.
        Run("load Shop", "frames 1", "click Menu next", "click Menu buyByZombieOnClick");
        Assert.Equal("Payment", Application.loadedLevelName);
        Assert.Equal(PaymentMenu.PAYMENT_TYPE.ZOMBIE, PaymentMenu.paymentType);
    }
}
