/*
 * Holds the static data the menu reads: enums for panels, maps and power-ups, item counts, the
 * selected map, the fuel regen interval, and per-index info and price lookups for guns, missiles,
 * armor and cars. Every lookup switches on the index and returns a fallback entry for any value
 * outside its cases.
 */
using System;
using UnityEngine;

public class MenuData
{
	/// <summary>
	/// Menu.Update has a case for every value except NOT_SELECTED, which reaches its default branch
	/// and requests an interstitial ad.
	/// </summary>
	public enum SHOP_PANEL
	{
		MISSILE,
		GUN,
		ARMOR,
		CAR,
		OPTION,
		POWER_UP,
		CHOOSE_MAP,
		NOT_SELECTED
	}

	/// <summary>
	/// Menu.play turns each value into its own scene name.
	/// </summary>
	public enum MAP
	{
		CHAPTER_1,
		CHAPTER_2,
		CHAPTER_3
	}

	public enum POWER_UP
	{
		MISSILE_BOX,
		HEALTH_POTION,
		HEAD_START,
		DOUBLE_REWARD
	}

	public const bool IS_FULL_VERSION = true;

	/// <summary>
	/// Menu wraps its next and prev selections using its object array lengths, not these constants.
	/// </summary>
	public const int NUMBER_CAR = 9;

	public const int NUMBER_ARMOR = 4;

	public const int NUMBER_MISSILES = 7;

	public const int NUMBER_GUNS = 8;

	/// <summary>
	/// Static and shared, so the value set on the map screen is still there when Menu.play picks
	/// the scene.
	/// </summary>
	public static MenuData.MAP selected_map;

	/// <summary>
	/// Menu.Awake replaces this with 300 or 900 depending on the profile's full-version flag.
	/// </summary>
	public static int FUEL_REGEN_DELTA = 300;

	/// <summary>
	/// Logs and opens an external store page through Application.OpenURL, and changes no purchase
	/// state here.
	/// </summary>
	public static void buyFullVersion()
	{
		Debug.Log("Buy Full Version");
		Application.OpenURL("http://store.example/d/index.php");
	}

	/// <summary>
	/// Indexes 0–7 cover NUMBER_GUNS. Any other index gets a fallback entry, and Menu shows its
	/// stats divided by 10 as bar fills.
	/// </summary>
	public static GunInfo getGunInfo(int selectedGun)
	{
		switch (selectedGun)
		{
		case 0:
			return new GunInfo("Mekanika Uirapuru", 1f, 2f);
		case 1:
			return new GunInfo("M60", 1.25f, 2f);
		case 2:
			return new GunInfo("M1917 Browning", 1.75f, 3f);
		case 3:
			return new GunInfo("GShG-7.62", 2.25f, 3.25f);
		case 4:
			return new GunInfo("M1909 Benet-Mercie", 3f, 3.25f);
		case 5:
			return new GunInfo("MG81", 3.5f, 3.5f);
		case 6:
			return new GunInfo("M312 gun", 4.2f, 3.75f);
		case 7:
			return new GunInfo("Dark dragon", 4.4f, 3.75f);
		default:
			return new GunInfo("Mekanika Uirapuru", 3f, 7f);
		}
	}

	/// <summary>
	/// Coin prices that rise with the index, from 300 to 19500. Out-of-range indexes cost 1000.
	/// </summary>
	public static int getGunPrice(int selectedGun)
	{
		switch (selectedGun)
		{
		case 0:
			return 300;
		case 1:
			return 650;
		case 2:
			return 1000;
		case 3:
			return 2000;
		case 4:
			return 5000;
		case 5:
			return 7500;
		case 6:
			return 12500;
		case 7:
			return 19500;
		default:
			return 1000;
		}
	}

	public static MissileInfo getMissileInfo(int selectedMissile)
	{
		switch (selectedMissile)
		{
		case 0:
			return new MissileInfo("AA-13 Arrow", 1f, 2f);
		case 1:
			return new MissileInfo("BGM-109 Tomahawk", 1.3f, 3f);
		case 2:
			return new MissileInfo("CQM-121 Pave Tiger", 2f, 4f);
		case 3:
			return new MissileInfo("DF-15", 2.6f, 4f);
		case 4:
			return new MissileInfo("Euromissile HOT", 3f, 3f);
		case 5:
			return new MissileInfo("FQM-117 RCMAT", 3.4f, 4f);
		case 6:
			return new MissileInfo("IRIS-T", 3.8f, 5f);
		default:
			return new MissileInfo("AA-13 Arrow", 1f, 2f);
		}
	}

	/// <summary>
	/// Coin price per missile, since missiles are bought one at a time and counted. Out-of-range
	/// indexes return 1000.
	/// </summary>
	public static int getMissilePrice(int selectedMissile)
	{
		switch (selectedMissile)
		{
		case 0:
			return 5;
		case 1:
			return 8;
		case 2:
			return 12;
		case 3:
			return 15;
		case 4:
			return 18;
		case 5:
			return 22;
		case 6:
			return 25;
		default:
			return 1000;
		}
	}

	public static ArmorInfo getArmorInfo(int selectedArmor)
	{
		switch (selectedArmor)
		{
		case 0:
			return new ArmorInfo("Basic shield", "+10% health point");
		case 1:
			return new ArmorInfo("Advance shield", "+20% health point");
		case 2:
			return new ArmorInfo("Chainsaw machine", "+30% health point");
		case 3:
			return new ArmorInfo("Crush machine", "+40% health point");
		default:
			return new ArmorInfo("Basic shield", "+10% health point");
		}
	}

	/// <summary>
	/// Zombie-currency prices for the four armor slots. Any other index returns 0.
	/// </summary>
	public static int getArmorPrice(int selectedArmor)
	{
		switch (selectedArmor)
		{
		case 0:
			return 1000;
		case 1:
			return 4000;
		case 2:
			return 9000;
		case 3:
			return 15000;
		default:
			return 0;
		}
	}

	public static CarInfo getCarInfo(int selectedCar)
	{
		switch (selectedCar)
		{
		case 0:
			return new CarInfo("Jaguar IV", 3.5f, 2f, 2f, 0.5f);
		case 1:
			return new CarInfo("Great white shark", 4f, 4f, 3f, 1f);
		case 2:
			return new CarInfo("African wild Boar", 4.5f, 3.5f, 4f, 1.5f);
		case 3:
			return new CarInfo("Foot eagle white V2", 3.5f, 2f, 2f, 2f);
		case 4:
			return new CarInfo("Ant Heracles", 5f, 4.5f, 5.5f, 2.5f);
		case 5:
			return new CarInfo("Goblin machine", 4.5f, 6f, 5f, 3f);
		case 6:
			return new CarInfo("Experiment XXX", 5f, 7f, 7.5f, 3.5f);
		case 7:
			return new CarInfo("Dark Galaxy", 5f, 7f, 7.5f, 3.5f);
		case 8:
			return new CarInfo("Destroyer", 5f, 7f, 7.5f, 3.5f);
		default:
			return new CarInfo("Jaguar IV", 3.5f, 2f, 2f, 0.5f);
		}
	}

	/// <summary>
	/// Zombie-currency prices for the nine cars. Index 1 (700) costs less than index 0 (1000), and
	/// out-of-range indexes return 1000.
	/// </summary>
	public static int getCarPrice(int selectedCar)
	{
		switch (selectedCar)
		{
		case 0:
			return 1000;
		case 1:
			return 700;
		case 2:
			return 2000;
		case 3:
			return 5000;
		case 4:
			return 12000;
		case 5:
			return 18000;
		case 6:
			return 25000;
		case 7:
			return 30000;
		case 8:
			return 40000;
		default:
			return 1000;
		}
	}
}
