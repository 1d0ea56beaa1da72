using System;
using System.Globalization;
using com.dev.util;

/// <summary>
/// The player's progress, every field saved in PlayerPrefs. Single values save on setValue; the
/// item lists are saved by the save and select methods as lists of ints (bools as 1 and 0).
/// </summary>
public class UserProfile
{
	public IntProfileData coin;
	public IntProfileData zombie;
	public IntProfileData fuel;
	public IntProfileData bestScore;
	public IntProfileData totalScore;
	public IntProfileData numberMissileBox;
	public IntProfileData numberHealthPotion;
	public IntProfileData numberHeadStart;
	public IntProfileData numberDoubleReward;
	public IntProfileData numberViewVideo;
	public IntProfileData rewardID;
	public IntProfileData lastPlayedMap;
	public BoolProfileData isMap2_Unlocked;
	public BoolProfileData isMap3_Unlocked;
	public BoolProfileData isFullVersion;
	public DateTimeProfileData lastGenFuel;

	public MissilesData missiles;
	public GunData guns;
	public CarData cars;
	public ArmorData armors;
	public ShopData shop;

	public UserProfile() {
		coin = new IntProfileData("coin", 0);
		zombie = new IntProfileData("zombie", 0);
		// A new player starts with a full tank, and the regeneration clock starts now.
		fuel = new IntProfileData("fuel", 10);
		lastGenFuel = new DateTimeProfileData("last_gen_fuel", DateTime.Now);
		bestScore = new IntProfileData("best_score", 0);
		totalScore = new IntProfileData("total_score", 0);
		numberMissileBox = new IntProfileData("number_missile_box", 0);
		numberHealthPotion = new IntProfileData("number_health_potion", 0);
		numberHeadStart = new IntProfileData("number_head_start", 0);
		numberDoubleReward = new IntProfileData("number_double_reward", 0);
		numberViewVideo = new IntProfileData("number_view_video", 0);
		rewardID = new IntProfileData("reward_id", 0);
		lastPlayedMap = new IntProfileData("last_played_map", 0);
		isMap2_Unlocked = new BoolProfileData("map2_unlocked", false);
		isMap3_Unlocked = new BoolProfileData("map3_unlocked", false);
		// Bought on the store page, which is outside this program; nothing here sets it.
		isFullVersion = new BoolProfileData("full_version", false);

		// A list that is absent or unreadable keeps its class's constructor defaults.
		missiles = new MissilesData();
		int[] values = loadInts("missiles", missiles.missiles.Length);
		for (int i = 0; values != null && i < values.Length; i++) {
			missiles.missiles[i].number = values[i];
		}
		// Two ints per gun: bullets, then bought.
		guns = new GunData();
		values = loadInts("guns", guns.guns.Length * 2);
		for (int i = 0; values != null && i < guns.guns.Length; i++) {
			guns.guns[i].bullet = values[2 * i];
			guns.guns[i].isBought = values[2 * i + 1] != 0;
		}
		cars = new CarData();
		values = loadInts("cars", cars.boughtCars.Length);
		for (int i = 0; values != null && i < values.Length; i++) {
			cars.boughtCars[i] = values[i] != 0;
		}
		armors = new ArmorData();
		values = loadInts("armors", armors.boughtArmors.Length);
		for (int i = 0; values != null && i < values.Length; i++) {
			armors.boughtArmors[i] = values[i] != 0;
		}
		shop = new ShopData();
		values = loadInts("shop", 4);
		if (values != null) {
			shop.selectedCar = values[0];
			shop.selectedMissile = values[1];
			shop.selectedGun = values[2];
			shop.selectedArmor = values[3];
		}
	}

	public void saveMissileData() {
		saveInts("missiles", Array.ConvertAll(missiles.missiles, m => m.number));
	}

	public void saveGunData() {
		int[] values = new int[guns.guns.Length * 2];
		for (int i = 0; i < guns.guns.Length; i++) {
			values[2 * i] = guns.guns[i].bullet;
			values[2 * i + 1] = guns.guns[i].isBought ? 1 : 0;
		}
		saveInts("guns", values);
	}

	public void saveCarData() {
		saveInts("cars", Array.ConvertAll(cars.boughtCars, b => b ? 1 : 0));
	}

	public void saveArmorData() {
		saveInts("armors", Array.ConvertAll(armors.boughtArmors, b => b ? 1 : 0));
	}

	// The select methods keep only an owned item (a missile type with missiles left); for any
	// other index the saved selection stays as it was.
	public void selectCar(int index) {
		if (cars.boughtCars[index]) {
			shop.selectedCar = index;
			saveShopData();
		}
	}

	public void selectGun(int index) {
		if (guns.guns[index].isBought) {
			shop.selectedGun = index;
			saveShopData();
		}
	}

	public void selectArmor(int index) {
		if (armors.boughtArmors[index]) {
			shop.selectedArmor = index;
			saveShopData();
		}
	}

	public void selectMissile(int index) {
		if (missiles.missiles[index].number > 0) {
			shop.selectedMissile = index;
			saveShopData();
		}
	}

	private void saveShopData() {
		saveInts("shop", new int[] { shop.selectedCar, shop.selectedMissile, shop.selectedGun, shop.selectedArmor });
	}

	private static void saveInts(string key, int[] values) {
		SecurityHelper.DataEncryption.saveList(key, Array.ConvertAll(values, v => v.ToString(CultureInfo.InvariantCulture)));
	}

	// Null unless the list reads with exactly count ints.
	private static int[] loadInts(string key, int count) {
		string[] items = SecurityHelper.DataEncryption.loadList(key);
		if (items == null || items.Length != count) {
			return null;
		}
		int[] values = new int[count];
		for (int i = 0; i < count; i++) {
			if (!int.TryParse(items[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out values[i])) {
				return null;
			}
		}
		return values;
	}
}
