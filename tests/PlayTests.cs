/*
 * Covers the play level by entering it from the shop the way a player does, then steering it with
 * HostTest commands. These are frames, tilt, key, touch, click and slider, plus trigger, hit and
 * leave events aimed at named objects. Enter fixes Random.seed before the first frame, so item
 * boxes and day or night repeat from run to run. It then runs the shop clicks, presses Play and
 * checks that a ScenePlay level loaded. Tests read the live car through Find and the CarStats and
 * GameData statics, and read the saved Profile to see what a run wrote back when it ended.
 */
using UnityEngine;
using Xunit;

// The play level (jobs 14 to 19), entered from the shop as Play does it, then driven with typed input.
public class PlayTests : HostTest
{
    /// <summary>
    /// One click steps through the shop's screens: shop to map choice, map choice to power-ups,
    /// power-ups to the level.
    /// </summary>
    private const string Play = "click Menu play";

    // The shop lines (Play twice in them reaches the power-ups), then the Play that loads the level. Seed 1:
    // item boxes 0, 1, 2 show the magnet, health, ammo, and chapter 2 has a day; seed 3: a night.
    private static void Enter(int seed, params string[] shop)
    {
        // The seed is set before the first frame, so the shop and the level draw from the same
        // sequence.
        UnityEngine.Random.seed = seed;
        // One frame lets the shop start before any click is sent.
        Run("frames 1");
        Run(shop);
        Run(Play);
        // StartsWith is used because chapter 1 loads ScenePlay and chapter 2 loads ScenePlay1.
        Assert.StartsWith("ScenePlay", Application.loadedLevelName);
    }

    /// <summary>
    /// Looked up again on every use, so the rebuilt car is followed after a restart.
    /// </summary>
    private static Transform Car { get { return Find("Car").transform; } }
    private static float Z { get { return Car.position.z; } }

    [Fact]
    public void PlayStartsTheShopsLoadoutWithTheStartSceneThenTheHud()
    {
        // Values set inside Save are stored before the shop reads them. The missile, car, armor
        // and gun lists each need their own save call after being edited.
        Save(() =>
        {
            Profile.coin.setValue(300);
            Profile.isMap2_Unlocked.setValue(true);
            Profile.missiles.missiles[1].number = 7;
            Profile.saveMissileData();
            // The chained assignment marks car 1, armor 1 and gun 1 as bought in one line.
            Profile.cars.boughtCars[1] = Profile.armors.boughtArmors[1] = Profile.guns.guns[1].isBought = true;
            Profile.saveCarData();
            Profile.saveArmorData();
            Profile.saveGunData();
            ProfileManager.settings.musicVolume.setValue(0.5f);
        });
        // Car 3 is not owned: the run takes car 2, the last owned one browsed.
        Enter(3, "click Menu next", "click Menu next", "click Menu chooseArmorPanel", "click Menu next", "click Menu chooseGunPanel", "click Menu next",
            "click Menu chooseMissilesPanel", "click Menu next", Play, "click ChooseMapPanel chooseMap_2", Play,
            "click PowerUpPanel buyMissileBox", "click PowerUpPanel buyHealthPotion");
        Assert.Equal("ScenePlay1", Application.loadedLevelName);
        Assert.Single(Player.Objects, o => o.name == "Car");
        Transform armors = Car.FindChild("CarBody/Armor");
        Assert.Equal((1, "Armor1", true), (armors.childCount, armors.GetChild(0).name, armors.GetChild(0).gameObject.activeSelf));
        // The single armor child's Animator is what CarDead keeps in mayCua.
        Assert.Same(armors.GetChild(0).GetComponent<Animator>(), Car.GetComponent<CarDead>().mayCua);
        Assert.Equal(0.5f, Get<AudioSource>("backgroundMusic").volume);
        // Seed 3 gives chapter 2 a night: the NightVision filter is up while the light still has
        // no cookie.
        Assert.True(Shown("NightVision") && Get<Light>("directionLight").cookie == null);
        Assert.False(Shown("gamePlayGUI"));

        // The HUD stays hidden during the start scene and is shown 60 frames in.
        Run("frames 60");
        Assert.True(Shown("gamePlayGUI"));
        // Car 2: 110; armor 2: + 11 * 2; the potion: + 100.
        Assert.Equal("232/232", Text("percentHPLabel"));
        // 57 is the 7 owned missiles plus the bought box's 50.
        Assert.Equal(("250", "57"), (Text("ammoLabel"), Text("missileLabel")));
        // Both power-ups are used up when the run starts. At 100 coins each, 300 - 200 = 100.
        Assert.Equal((0, 0, 100), ((int)Profile.numberMissileBox, (int)Profile.numberHealthPotion, (int)Profile.coin));
        // The follow camera trails behind the car.
        Assert.True(Find("CameraFollow").transform.position.z < Z);
        Run("frames 90");
        // The night filter has turned green: the light and the car's smoke are off.
        Assert.Equal(Color.green, Get<Renderer>("NightVision").sharedMaterial.color);
        Assert.False(Shown("directionLight") || Shown("Car/CarBody/CarSmoke"));
        Assert.True(Shown("nightLight"));
    }

    [Fact]
    public void TheCarDrivesSteersByTiltIsPulledAndTheRoadIsRecycled()
    {
        Enter(1, Play, Play);
        // Kept so the renderer's current mesh can be compared by reference as the car moves on.
        Mesh[] meshes = Get<LOD>("LOD").lodLevel;
        Run("frames 60");
        // The car starts at z -20 and is near -2 after 60 frames.
        Assert.Equal(-2f, Z, 3);
        Assert.Same(meshes[2], Get<SkinnedMeshRenderer>("LOD").sharedMesh);
        Assert.NotEqual(0f, Car.FindChild("CarBody/Wheel RL/Rim").localEulerAngles.x);

        // The x reached after 20 frames of right tilt is kept, to show at the end that left tilt
        // mirrors it.
        Run("tilt 0.5", "frames 20");
        float right = Car.position.x;
        Run("frames 100");
        // After 100 more frames the car has settled between x 2.5 and 3.1.
        Assert.InRange(Car.position.x, 2.5f, 3.1f);
        float x = Car.position.x;
        Run("tilt -0.5", "frames 60");
        Assert.True(Car.position.x < x - 1f);
        // Key A starts a pull: isPulled is set at once, and the body leans within 5 frames.
        Run("tilt 0", "key A");
        Transform body = Car.FindChild("CarBody");
        Assert.True(CarMovement.isPulled);
        Run("frames 5");
        Assert.NotEqual(0f, body.localEulerAngles.z);
        Run("frames 240");
        Assert.False(CarMovement.isPulled);
        // By 240 frames the pull is over, and the body is level again at its rest height of 0.5.
        Assert.Equal((0f, 0.5f), (body.localEulerAngles.z, body.localPosition.y));

        // The first leave of ChangeMap0 leaves Map0 at z 0.
        Run("leave Car ChangeMap0");
        Assert.Equal(0f, Find("Map0").transform.position.z);
        Run("frames 60", "leave Car ChangeMap0", "leave Car ChangeMap1");
        // After 60 more frames, leaving both markers moves Map0 ahead to 3 road lengths of 162.2,
        // with Map1 at one length.
        Assert.Equal((3 * 162.2f, 162.2f), (Find("Map0").transform.position.z, Find("Map1").transform.position.z));
        Run("frames 60");
        Assert.Same(meshes[0], Get<SkinnedMeshRenderer>("LOD").sharedMesh);

        // Steering left mirrors steering right.
        Run("click GuiController RestartGamePlay", "frames 60", "tilt -0.5", "frames 20");
        Assert.Equal(-right, Car.position.x, 3);
    }

    [Fact]
    public void ZombiesObstaclesCoinsAndItemsActOnTheCar()
    {
        // Five stored missiles of the first type, with none chosen in the shop.
        Save(() => { Profile.missiles.missiles[0].number = 5; Profile.saveMissileData(); });
        Enter(1, Play, Play);
        // Seed 1 places Coin04 at x 2, z 28. Its distance from the car later shows the magnet
        // pulling it in.
        Assert.Equal(new Vector3(2f, 0f, 28f), Find("Coin04").transform.position);
        // Touching a zombie counts a kill, hides the zombie and shows the blood effect.
        Run("frames 60", "trigger Car Zombie0");
        Assert.Equal("1", Text("totalKillZombieLabel"));
        Assert.True(!Shown("Zombie0") && Shown("bloody"));

        Run("hit Car Obs0");
        // From 100 HP, the obstacle takes between 5 and 19.
        Assert.InRange(CarStats.HP.Value, 81, 95);
        Assert.NotEqual(Vector3.zero, Get<Rigidbody>("Obs0").velocity);
        float z = Z;
        Run("frames 30");
        // 30 frames now cover 6 to 8.9 units, below the 9 that normal speed covers (18 per 60
        // frames, as the head-start test measures).
        Assert.InRange(Z - z, 6f, 8.9f);

        Run("trigger Car Coin00", "trigger Car Coin01");
        Assert.True(Text("totalCoinLabel") == "2" && !Shown("Coin00"));
        Run("trigger Car Map0/Items1/Health");
        // The health item brings HP back to the full 100.
        Assert.Equal(100, CarStats.HP.Value);
        Run("trigger Car Map0/Items2/Ammo");
        // No missile chosen: the ammo arms the first type, with its 5 stored missiles.
        Assert.Equal(("10", GameData.MissileType.Missile1), (Text("missileLabel"), GameData.missile));
        // The magnet is on after 30 frames and off again by 1530, together with the car's particle
        // emitter.
        Run("trigger Car Map0/Items0/Magnet", "frames 30");
        Assert.True(CarStats.isMagnet && Get<ParticleEmitter>("Car").emit);
        Assert.True((Find("Coin04").transform.position - Car.position).magnitude < 1f);
        Run("frames 1500");
        Assert.False(CarStats.isMagnet || Get<ParticleEmitter>("Car").emit);

        Run("trigger Car DynamicObjectAction");
        // The object shows its explosion at once, is pushed toward negative x, and shows its smoke
        // only after 100 frames.
        Assert.True(Shown("Map0/DynamicObjectAction/explosion") && !Shown("Map0/DynamicObjectAction/smoke"));
        Assert.True(Get<Rigidbody>("DynamicObjectAction").velocity.x < 0f);
        Run("frames 100");
        Assert.True(Shown("Map0/DynamicObjectAction/smoke"));
    }

    [Fact]
    public void TheTurretKillsZombiesInRangeAndAMissileBlowsUpWhatIsAroundIt()
    {
        // Three missiles of the first type and gun 1 owned, so the turret has a gun.
        Save(() => { Profile.missiles.missiles[0].number = 3; Profile.saveMissileData(); Profile.guns.guns[1].isBought = true; Profile.saveGunData(); });
        Enter(1, "click Menu chooseGunPanel", "click Menu next", "click Menu chooseMissilesPanel", "click Menu next", "click Menu prev", Play, Play);
        // Fired from the start, the missile reaches the first zombies (z 30 to 34) before the turret does.
        Run("frames 1", "click GuiController RocketFired", "frames 56");
        // 56 frames after the missile is fired, it is at z 30 to 33, among the first zombies.
        Assert.InRange(Find("Missile(Clone)").transform.position.z, 30f, 33f);
        // The missile hitting Obs0 sets off a blast that removes the missile and Zombie0 to
        // Zombie2 and pushes the obstacle. It adds no kill and spends no ammo.
        Run("trigger Missile(Clone) Obs0");
        Assert.False(Shown("Missile(Clone)") || Shown("Zombie0") || Shown("Zombie1") || Shown("Zombie2"));
        Assert.True(Shown("Explosion(Clone)"));
        Assert.InRange(Find("Blood(Clone)").transform.position.x, -1f, 1f);
        Assert.NotEqual(Vector3.zero, Get<Rigidbody>("Obs0").velocity);
        Assert.Equal(("2", "0", "250"), (Text("missileLabel"), Text("totalKillZombieLabel"), Text("ammoLabel")));

        // Over 380 frames the turret kills two zombies and spends ammo. A killed zombie is moved
        // past x 1000, not destroyed.
        Run("frames 380");
        Assert.Equal("2", Text("totalKillZombieLabel"));
        Assert.True(int.Parse(Text("ammoLabel")) < 250);
        Assert.True(Find("Zombie3").transform.position.x > 1000f && Shown("Blood(Clone)"));

        // With a head start the car passes Zombie4 before it dies; the turret leaves it behind and
        // fires at the giant ahead.
        Save(() => Profile.numberHeadStart.setValue(1));
        // Pause then exit returns to the shop. Three Plays then pass the map and power-ups and
        // load a level with the head start.
        Run("click GuiController ButtonPauseClicked", "click GuiController ExitGamePlay", "frames 1", Play, Play, Play);
        while (Z < 112f) Run("frames 1");
        int ammo = CarStats.ammo.Value;
        while (Z < 137f) Run("frames 1");
        Assert.True(CarStats.ammo.Value < ammo - 10);
    }

    [Fact]
    public void AtZeroHpTheCarIsRevivedForCoinsOrDiesAndTheResultsCountUp()
    {
        // 250 coins pay the first revive of 100, but what is left after it does not pay the second
        // revive of 200.
        Save(() => { Profile.coin.setValue(250); Profile.numberDoubleReward.setValue(1); });
        Enter(1, Play, Play);
        // One kill and one coin come first, so the results screen has numbers to show.
        Run("frames 60", "trigger Car Zombie0", "trigger Car Coin00");
        while (CarStats.HP.Value > 0) Run("hit Car Obs1");
        Assert.True(Shown("saveMeGUI") && !Shown("gamePlayGUI") && Text("savePrice") == "100" && Time.timeScale == 0f);
        Run("click GuiController SaveMeCoinClick", "frames 1");
        // The revive costs 100, so 250 - 100 = 150, and HP is full again.
        Assert.Equal((150, "100/100", false), ((int)Profile.coin, Text("percentHPLabel"), Shown("saveMeGUI")));

        // A giant kills at once, uncounted. The second revive costs 200, too much: the countdown runs out.
        Run("trigger Car GiantZombie");
        Assert.Equal(("200", 1), (Text("savePrice"), CarStats.totalKillZombie.Value));
        // 150 coins are short of 200, so the click does nothing, and 180 frames of countdown end
        // the run.
        Run("click GuiController SaveMeCoinClick", "frames 180");
        Assert.True(Shown("CameraForDeath") && !Shown("CameraFollow") && Shown("Car/Warning Die") && !Shown("GunController"));
        Assert.False(Get<Rigidbody>("Car").isKinematic);
        // Read after the death, when the score no longer grows.
        int score = CarStats.totalScore.Value;
        // The run is saved, its kills doubled by the double reward.
        Assert.Equal((score, score, 2, 151, 0), ((int)Profile.bestScore, (int)Profile.totalScore, (int)Profile.zombie, (int)Profile.coin, (int)Profile.numberDoubleReward));
        // The game-over screen appears between 320 and 330 frames after the death.
        Run("frames 320");
        Assert.False(Shown("gameoverGUI"));
        Run("frames 10");
        Assert.True(Shown("gameoverGUI"));
        Run("click GuiController BuyItemFromOffer");
        // The offer costs 100, so 151 - 100 = 51.
        Assert.Equal(("1", 51), (Text("offerCountItem"), (int)Profile.coin));

        Run("click GuiController StartCountScoreEndGame", "frames 1");
        // The shown score starts at 10 on the first frame and reaches the final score within 100
        // frames.
        Assert.Equal("10 M", Text("endScore"));
        Run("frames 100");
        Assert.Equal((score + " M", "0", "2(x2)", "1"), (Text("endScore"), Text("endBestScore"), Text("endKill"), Text("endCoin")));
        Run("click GuiController GetFreeCoin");
        // GetFreeCoin loads the free-coin scene and sets the time scale back to 1.
        Assert.Equal(("FreeCoin", 1f), (Application.loadedLevelName, Time.timeScale));
    }

    [Fact]
    public void PauseByButtonOrEscapeSavesTheSettingsThenResumeRestartOrExit()
    {
        Enter(1, Play, Play);
        // Escape pressed 20 frames in, during the start scene, opens no pause screen even 60
        // frames later.
        Run("frames 20", "key Escape", "frames 60");
        Assert.False(Shown("pauseGUI"));
        Run("click GuiController ButtonPauseClicked");
        Assert.True(Shown("pauseGUI") && !Shown("gamePlayGUI"));
        float z = Z;
        Run("frames 10");
        // While paused, the car does not move.
        Assert.Equal(z, Z);
        Run("slider sliderMusicVolume 0.25", "click GuiController ChangeControlToTouch", "click GuiController ResumetGamePlay");
        // Resume applies the slider to the music and saves it together with touch control.
        Assert.Equal((0.25f, 0.25f, true), ((float)ProfileManager.settings.musicVolume, Get<AudioSource>("backgroundMusic").volume, (bool)ProfileManager.settings.touchControl));
        Assert.True(Shown("gamePlayGUI") && !Shown("pauseGUI"));
        // With touch control, holding a touch at x 1000 steers right.
        Run("touch 1000 400", "frames 30", "touch off");
        Assert.True(Car.position.x > 0.5f);

        // Escape during play opens the pause screen only after 28 to 31 frames.
        Run("key Escape", "frames 28");
        Assert.False(Shown("pauseGUI"));
        Run("frames 3");
        Assert.True(Shown("pauseGUI") && Time.timeScale == 0f);
        // A second Escape resumes play within 31 frames.
        Run("key Escape", "frames 31");
        Assert.True(!Shown("pauseGUI") && Time.timeScale == 1f);
        int first = CarStats.totalScore.Value;
        Run("click GuiController RestartGamePlay");
        // Restart reloads ScenePlay with the car back at -20 and spends another unit of fuel, 10
        // to 9.
        Assert.Equal(("ScenePlay", -20f, 9), (Application.loadedLevelName, Z, (int)Profile.fuel));
        Run("frames 60", "click GuiController ButtonPauseClicked", "click GuiController ExitGamePlay");
        Assert.Equal("Shop", Application.loadedLevelName);
        // Each run was saved as it ended; the shorter second run left the best score.
        Assert.True(CarStats.totalScore.Value < first);
        // The total is the sum of both runs' scores.
        Assert.Equal((first, first + CarStats.totalScore.Value), ((int)Profile.bestScore, (int)Profile.totalScore));
    }

    [Fact]
    public void WithNothingChosenTheRunHasBaseHpNoAmmoAndAMissileBoxArmsMissileOne()
    {
        // Five missiles of the first type, as a free-coin prize gives them, not chosen in the shop.
        Save(() => { Profile.coin.setValue(100); Profile.missiles.missiles[0].number = 5; Profile.saveMissileData(); });
        // Seed 3 would give a night on chapter 2; chapter 1 has none. The Destroyer, the Dark dragon and
        // the Crush machine are browsed but not owned, so the run has none of them.
        Enter(3, "click Menu prev", "click Menu chooseGunPanel", "click Menu prev", "click Menu chooseArmorPanel", "click Menu prev",
            Play, Play, "click PowerUpPanel buyMissileBox");
        Assert.False(Shown("NightVision"));
        // No armor is owned, so CarDead has no armor Animator.
        Assert.Null(Car.GetComponent<CarDead>().mayCua);
        Run("frames 1", "click GuiController RocketFired");
        // Base HP 100 and no gun ammo. Missiles are 5 stored plus 50 from the box, minus the one
        // just fired: 54.
        Assert.Equal((100, 0, 54, GameData.MissileType.Missile1), (CarStats.maxHP.Value, CarStats.ammo.Value, CarStats.missile.Value, GameData.missile));
        // With no gun, the turret's controller is disabled.
        Assert.False(Get<GunController>("GunController").enabled);
        // The box's missiles and the stored ones left at the end of the run are saved as owned missiles.
        Run("click GuiController ExitGamePlay");
        // Read back after NewRun, the count shows it was written to storage.
        NewRun();
        Assert.Equal(54, Profile.missiles.missiles[0].number);
    }

    [Fact]
    public void AHeadStartIsFastAndUnhurtUntilScore400()
    {
        Save(() => Profile.numberHeadStart.setValue(1));
        Enter(1, Play, Play);
        Run("frames 1");
        // The head start shows its own start scene and the car's side fires.
        Assert.True(Shown("zombieStartScene") && Shown("Car/Fire Left") && Shown("Car/Fire Right"));
        float z = Z;
        Run("frames 60");
        // At head-start speed the car covers 30 units in 60 frames.
        Assert.Equal(30f, Z - z, 1);
        Run("hit Car Obs0", "trigger Car GiantZombie");
        // The obstacle does no harm, and the giant, which otherwise kills at once uncounted, is
        // counted as a kill.
        Assert.Equal((0, 100, 1), ((int)Profile.numberHeadStart, CarStats.HP.Value, CarStats.totalKillZombie.Value));
        Assert.False(Shown("zombieStartScene"));

        // After 800 frames the head start is over: speed drops to 18 units per 60 frames, and
        // obstacles hurt again.
        Run("frames 800");
        z = Z;
        Run("frames 60");
        Assert.Equal(18f, Z - z, 1);
        Assert.False(GameData.isHeadStartEnable || Shown("Car/Fire Left"));
        Run("hit Car Obs0");
        Assert.True(CarStats.HP.Value < 100);
    }
}
