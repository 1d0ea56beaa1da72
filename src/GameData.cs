/// <summary>
/// Holds the player's loadout and run flags as static fields shared across scenes. The enum values
/// double as numbers: car and armor index child objects, gun and missile scale damage and speed,
/// and None is -1, which matches no index.
/// </summary>
public class GameData {
    
    public enum MissileType { None = -1, Missile1 = 0, Missile2 = 1, Missile3 = 2, Missile4 = 3, Missile5 = 4, Missile6 = 5, Missile7 = 6 }


    public enum ArmorType { None = -1, Blade1 = 0, Blade2 = 1, Saw = 2, SuperSaw = 3 }

    public enum GunType { None = -1, AntiAir = 0, Cylinder = 1, Flame = 2, Launcher = 3, Machine1 = 4, Machine2 = 5, Machine3 = 6, Machine4 = 7 }

    public enum CarType { Car1=0, Car2=1, Car3=2, Car4=3, Car5=4, Car6=5, Car7=6, Car8=7, Car9=8 }

    public static ArmorType armor = ArmorType.None;
    public static GunType gun = GunType.None;
    public static MissileType missile = MissileType.None;
    public static CarType car;
    public static bool isNightMode = false;
    public static bool isDoubleReward = false;
    public static bool isHeadStartEnable = false;
    public static bool isStartGameNotChangeMap = true;
    
}
