// The play level that "ScenePlay", "ScenePlay1" and "ScenePlay2" load (chapters 1 to 3): the game controller
// with its panels, 9 cars (the chosen one stays), the cameras, three map segments with change-map triggers,
// coin rows, item boxes, zombies and obstacles, the pools and night vision.
using System.Linq;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
    // The layers the turret (zombies) and the missiles (zombies and obstacles) search.
    private const int ZombieLayer = 8, ObsLayer = 9;

    /// <summary>
    /// Builds the level in the order its lookups need: the road first, since coins, boxes, zombies
    /// and obstacles hang under its segments; then the pools and cameras that GameController is
    /// given; then the controllers, under whose panels labels are moved; and the car last, so its
    /// copies carry every part.
    /// </summary>
    private static void Play()
    {
        // The road: three segments 162.2 long, each with a change-map trigger near its end.
        MapManager mapManager = Script<MapManager>();
        Transform[] maps = Objects(3, null, "Map", true).Select(m => m.transform).ToArray();
        for (int i = 0; i < maps.Length; i++)
        {
            // Segments start at z 0, 162.2 and 324.4, so their triggers, at local z 150, lie at
            // world z 150, 312.2 and 474.4.
            maps[i].position = Vector3.forward * (162.2f * i);
            Solid(At(Obj("ChangeMap" + i, maps[i]), 0f, 150f), "TriggerChangeMapTag", true);
        }
        // MapManager keeps the segments in a private field, in road order.
        Set(mapManager, "maps", maps);
        // Only the first two segments get a coin row, 20 into each, of five trigger coins tagged
        // "Coin".
        for (int r = 0; r < 2; r++)
        {
            CoinManager row = At(Obj("CoinRow" + r, maps[r]), 0f, 20f).With<CoinManager>();
            row.coins = Objects(5, row.transform, "Coin" + r, true).Select(c => Solid(c, "Coin", true).transform).ToArray();
        }
        string[] kinds = { "Magnet", "Health", "Ammo" };
        for (int b = 0; b < 3; b++)
        {
            // Boxes sit on the first segment at x = b * 2 - 2 and z = 40 + 20 * b, giving (-2,
            // 40), (0, 60) and (2, 80); their items are "Coin" triggers too.
            ItemManager box = At(Obj("Items" + b, maps[0]), b * 2f - 2f, 40f + 20f * b).With<ItemManager>();
            box.items = kinds.Select(k => Solid(Obj(k, box.transform, false), "Coin", true)).ToArray();
            box.par = Obj("par", box.transform, false).With<ParticleSystem>().gameObject;
        }
        // Each pair is (x, z) on the first segment: three zombies side by side near z 30 to 34,
        // and two more at 100 and 110.
        float[][] zombies = { new[] { 0f, 30f }, new[] { 1f, 32f }, new[] { -1f, 34f }, new[] { 0f, 100f }, new[] { 1f, 110f } };
        for (int z = 0; z < zombies.Length; z++) Solid(At(Obj("Zombie" + z, maps[0]), zombies[z][0], zombies[z][1]), "ZombieWalk", true, ZombieLayer);
        Solid(At(Obj("GiantZombie", maps[0]), 0f, 140f), "ZombieWalk", true, ZombieLayer);
        // Plain obstacles are solid, with a Rigidbody, on a layer the missiles search; only the
        // dynamic one below is a trigger.
        Solid(At(Obj("Obs0", maps[0]), -2f, 33f), "Obs", false, ObsLayer).With<Rigidbody>();
        Solid(At(Obj("Obs1", maps[0]), 2f, 120f), "Obs", false, ObsLayer).With<Rigidbody>();
        GameObject dynamic = Solid(At(Obj("DynamicObjectAction", maps[0]), 1f, 90f), "Obs", true, ObsLayer);
        DynamicObjectAction action = Fill(dynamic.With<DynamicObjectAction>());
        dynamic.With<Rigidbody>();
        // These lines read fields that Fill must have set just above, or they throw.
        action.explosion.SetActive(false);
        action.smoke.SetActive(false);

        // Pools of inactive prefabs; blood and sparks that the car and the turret place.
        PoolingObjects bloodPool = Pool("bloodImpact", Obj("Blood", null, false));
        GameObject missile = Solid(Obj("Missile", null, false), "Untagged", true);
        // (1 << 8) | (1 << 9) = 256 + 512 = 768, which covers both zombies and obstacles.
        missile.With<HomingMissile>().layers = (1 << ZombieLayer) | (1 << ObsLayer);
        Transform bloody = Obj("bloody", null, false).transform;
        Transform spark = Obj("sparkTransform").With<ParticleEmitter>().transform;

        CameraFollow follow = Obj("CameraFollow").With<CameraFollow>();
        // Tagged for Camera.main; it starts 3.5 up at z -10, ahead of the car at z -20.
        follow.gameObject.With<Camera>().tag = "MainCamera";
        follow.gameObject.transform.position = new Vector3(0f, 3.5f, -10f);
        follow.zombieStartScene = At(Obj("zombieStartScene", null, false), 0f, -5f);
        CameraForDeath death = Script<CameraForDeath>(null, false);
        death.cam2.enabled = false;
        LOD lod = At(Obj("LOD"), 8f, 150f).With<LOD>();
        lod.gameObject.With<SkinnedMeshRenderer>();
        lod.transformCamera = follow.gameObject.transform;
        lod.lodLevel = new[] { new Mesh(), new Mesh(), new Mesh() };
        // Three meshes for distances 20, 50 and 100, measured from the follow camera.
        lod.lodLevelDistance = new[] { 20f, 50f, 100f };

        NightVision night = Obj("NightVision", null, false).With<NightVision>();
        night.gameObject.With<Renderer>().sharedMaterial = new Material { color = new Color(0f, 0f, 0f, 0f) };
        night.shaderTranfer = new[] { new Material() };
        night.enableOnNightMode = new[] { Obj("nightLight", null, false) };
        Fill(night);

        GameController gc = Obj("GameController").With<GameController>();
        gc.mainCamera = follow.gameObject;
        gc.deathCamera = death.gameObject;
        // These GameController fields are private, so Set fills them before Fill runs.
        Set(gc, "nightvision", night.gameObject);
        Set(gc, "bloodImpact", bloodPool);
        Set(gc, "missilePool", Pool("missilePool", missile));
        Set(gc, "explosionPool", Pool("explosionPool", Obj("Explosion", null, false)));
        Fill(gc);
        // The panels must exist once Fill has run; they are hidden here, and the Move calls then
        // use them as parents.
        foreach (GameObject panel in new[] { gc.saveMeGUI, gc.gamePlayGUI, gc.gameoverGUI }) panel.SetActive(false);
        Move(gc, gc.saveMeGUI.transform, "saveMeProgress", "savePrice");
        Move(gc, gc.gameoverGUI.transform, "recommendSprite", "recommendName", "recommendDescription", "offerCountItem");
        GameObject light = gc.transform.FindChild("directionLight").gameObject;
        light.GetComponent<Light>().cookie = new Texture();
        night.disableOnNightMode = new[] { light };

        GuiController gui = Script<GuiController>();
        gui.pauseGUI.SetActive(false);
        Move(gui, gui.pauseGUI.transform, "sliderMusicVolume", "sliderSfxVolume", "sliderSensitivity", "touchControl", "tiltControl");
        // The end-of-game labels go under GameController's game-over panel, so GameController must
        // be built first.
        Move(gui, gc.gameoverGUI.transform, "endScore", "endBestScore", "endCoin", "endKill");

        // One car built in full, then copied: all are named "Car" and start inactive.
        GameObject car = At(Solid(Obj("Car", null, false), "Player"), 0f, -20f);
        car.With<Rigidbody>().isKinematic = true;
        car.With<ParticleEmitter>();
        CarMovement movement = car.With<CarMovement>();
        movement.mapmanager = mapManager;
        movement.bloody = bloody;
        movement.sparkTransform = spark;
        Fill(car.With<CarStats>());
        // Every child the car has at this point moves under the gameplay panel. Walking from the
        // last index down keeps each remaining index valid as children leave. Parts made below
        // this line stay on the car.
        for (int i = car.transform.childCount - 1; i >= 0; i--) car.transform.GetChild(i).parent = gc.gamePlayGUI.transform;
        CarDead dead = car.With<CarDead>();
        dead.enabled = false;
        Transform body = Obj("CarBody", car.transform).transform;
        body.localPosition = Vector3.up * 0.5f;
        foreach (GameObject a in Objects(MenuData.NUMBER_ARMOR, Obj("Armor", body).transform, "Armor")) a.With<Animator>();
        Obj("CarSmoke", body);
        foreach (string w in new[] { "FL", "FR", "RL", "RR" }) Obj("Rim", Obj("Wheel " + w, body).transform);
        At(Obj("Pivot Left", car.transform), -1f, 0f);
        At(Obj("Pivot Right", car.transform), 1f, 0f);
        Obj("Shadow", car.transform);
        foreach (string n in new[] { "Warning Die", "Fire Left", "Fire Right" }) Obj(n, car.transform, false);
        GunController gun = Obj("GunController", car.transform).With<GunController>();
        gun.muzzleFlashs = Objects(2, gun.gameObject.transform, "muzzleFlash").Select(m => m.transform).ToArray();
        gun.blood = bloody;
        gun.bloodSplater = bloodPool;
        // Only the zombie layer: 1 << 8 = 256.
        gun.layers = 1 << ZombieLayer;
        Fill(gun).particleBullet.SetActive(false);
        dead.gameObjDisableWhenDead = new[] { gun.gameObject };
        // Found by name among the car's children, so it must already exist, and it is made a few
        // lines up.
        dead.gameObjEnableWhenDead = new[] { car.transform.FindChild("Warning Die").gameObject };
        // Index 0 is the car itself; the other NUMBER_CAR - 1 entries are copies at its position,
        // made only now so each one holds every part.
        Set(gc, "carsTransform", Enumerable.Range(0, MenuData.NUMBER_CAR).Select(i => i == 0 ? car.transform
            : ((GameObject)Object.Instantiate(car, car.transform.position, Quaternion.identity)).transform).ToArray());
        // Instantiate names copies "Car(Clone)"; after this every car is named "Car".
        foreach (GameObject copy in Player.Objects.Where(o => o.name == "Car(Clone)")) copy.name = "Car";
    }

    /// <summary>
    /// Sets the local position with y held at 0, so x and z are relative to the parent; returns the
    /// object for chaining.
    /// </summary>
    private static GameObject At(GameObject go, float x, float z)
    {
        go.transform.localPosition = new Vector3(x, 0f, z);
        return go;
    }

    // A collider with a tag and a layer, as the physics messages and queries need.
    private static GameObject Solid(GameObject go, string tag, bool trigger = false, int layer = 0)
    {
        go.tag = tag;
        go.layer = layer;
        go.With<Collider>().isTrigger = trigger;
        return go;
    }

    /// <summary>
    /// The prefab moves under the pool's own object.
    /// </summary>
    private static PoolingObjects Pool(string name, GameObject prefab)
    {
        PoolingObjects pool = Obj(name).With<PoolingObjects>();
        prefab.transform.parent = pool.transform;
        pool.prefab = prefab;
        return pool;
    }

    // Sets a script's private serialized field, as the scene file would.
    private static void Set(object script, string field, object value)
    {
        // The name must match a private instance field of the script's own type; otherwise
        // GetField returns null and SetValue throws a NullReferenceException.
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
    }
}
