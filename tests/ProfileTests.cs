using System;
using System.Globalization;
using com.dev.util;
using UnityEngine;
using Xunit;

// The saved profile through ProfileManager, as the game uses it. PlayerPrefs and the encryption
// settings are shared, so each test starts clean and ends with encryption on and the default key.
public class ProfileTests
{
    private static void newRun(bool deleteAll = false)
    {
        if (deleteAll)
            PlayerPrefs.DeleteAll();
        ProfileManager.settings = null;
        ProfileManager.userProfile = null;
        ProfileManager.init();
    }

    private static UserProfile p
    {
        get { return ProfileManager.userProfile; }
    }

    private static void restoreEncryption()
    {
        ProfileManager.toggleEncryption(true);
        ProfileManager.changeSecretKey(SecurityHelper.DataEncryption.DEFAULT_PASSWORD, SecurityHelper.DataEncryption.DEFAULT_KEY);
    }

    [Fact]
    public void FirstRunGivesDefaultsAndASavedProfileReadsBackInANewRun()
    {
        try
        {
            newRun(true);
            Assert.Equal(new[] { 0, 10, -1 }, new[] { (int)p.coin, (int)p.fuel, p.shop.selectedMissile });
            Assert.False(p.isFullVersion || p.cars.boughtCars[3] || ProfileManager.settings.touchControl);
            Assert.Equal(1f, (float)ProfileManager.settings.musicVolume);
            DateTime firstGen = p.lastGenFuel.Data;

            // As Menu does when buying car 3 and five of missile 2, then playing once.
            p.coin.setValue(p.coin + 12345);
            p.cars.boughtCars[3] = true;
            p.saveCarData();
            p.selectCar(3);
            p.missiles.missiles[2].number += 5;
            p.saveMissileData();
            p.selectMissile(2);
            p.guns.guns[1].isBought = true;
            p.saveGunData();
            p.fuel.setValue(p.fuel - 1);
            ProfileManager.settings.musicVolume.setValue(0.25f);
            ProfileManager.settings.touchControl.setValue(true);
            ProfileManager.saveAll();

            newRun();
            Assert.Equal("12,345", string.Format(CultureInfo.InvariantCulture, "{0:n00}", p.coin));
            Assert.Equal("Currently owned: 9", "Currently owned: " + p.fuel);
            Assert.True(p.cars.boughtCars[3] && p.guns.guns[1].isBought && !p.guns.guns[2].isBought);
            Assert.Equal(new[] { 5, 3, 2, -1 }, new[] { p.missiles.missiles[2].number, p.shop.selectedCar, p.shop.selectedMissile, p.shop.selectedGun });
            Assert.Equal(firstGen.Ticks, p.lastGenFuel.Data.Ticks);
            Assert.False(p.isFullVersion);
            Assert.Equal(0.25f, (float)ProfileManager.settings.musicVolume);
            Assert.True(ProfileManager.settings.touchControl);
        }
        finally
        {
            restoreEncryption();
        }
    }

    [Fact]
    public void ValuesSavedUnderAnotherKeyOrEncryptionSettingReadAsTheCodeImplies()
    {
        try
        {
            newRun(true);
            p.coin.setValue(500);
            p.cars.boughtCars[2] = true;
            p.saveCarData();
            ProfileManager.settings.musicVolume.setValue(0.5f);
            ProfileManager.saveAll();
            Assert.NotEqual("500", PlayerPrefs.GetString("coin"));

            // Another secret key decrypts nothing, so the defaults apply; the saved data is kept.
            ProfileManager.changeSecretKey("another password", 7);
            newRun();
            Assert.Equal((0, false), ((int)p.coin, p.cars.boughtCars[2]));
            Assert.Equal(1f, (float)ProfileManager.settings.musicVolume);
            restoreEncryption();
            newRun();
            Assert.Equal((500, true), ((int)p.coin, p.cars.boughtCars[2]));

            // With encryption off the ciphertext is taken as plain text, which does not parse.
            ProfileManager.toggleEncryption(false);
            newRun();
            Assert.Equal((0, false), ((int)p.coin, p.cars.boughtCars[2]));

            // Saved plain: the bare number, read back while off, absent once encryption is on.
            p.coin.setValue(700);
            ProfileManager.saveAll();
            Assert.Equal("700", PlayerPrefs.GetString("coin"));
            newRun();
            Assert.Equal(700, (int)p.coin);
            ProfileManager.toggleEncryption(true);
            newRun();
            Assert.Equal((0, true), ((int)p.coin, p.cars.boughtCars[2]));
        }
        finally
        {
            restoreEncryption();
        }
    }
}
