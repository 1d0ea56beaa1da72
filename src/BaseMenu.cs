/*
 * Shared base for the shop menu screens. It holds inspector-assigned references to panels, preview
 * models and stat widgets, plus the selected car, armor, missile and gun indices. Each init*Info
 * method looks up the entry for its selected index through MenuData and keeps the result in a
 * protected field. It then writes the name, and any extra text, to the matching labels, so the
 * index must be set before the call.
 */
using UnityEngine;

public class BaseMenu : MonoBehaviour {
	
	public HeaderPanel		headerPanelScript;
	public OptionPanel		optionPanelScript;
	public ChooseMapPanel		chooseMapPanelScript;
	public PowerUpPanel		powerUpPanelScript;
	public FooterPanel		footerPanelScript;
	
	public SoundManager		soundManager;
	
	public GameObject		carsGroup;
	public GameObject		missilesGroup;
	public GameObject		gunsGroup;
	public GameObject[]		cars;
	public GameObject[]		missiles;
	public GameObject[]		guns;
	public CarArmor[]		armors;
	public GameObject		backgroundPanel;
	public GameObject		playButton;
	public GameObject		header;
	public GameObject		shopPanel;
	public GameObject		chooseMapPanel;
	public GameObject		powerUpPanel;
	public GameObject		optionPanel;
	public GameObject		quitGamePanel;
	public GameObject		missilesPanel;
	public GameObject		gunsPanel;
	public GameObject		armorPanel;
	public GameObject		carsPanel;
	
	public GameObject		buyByCoin;
	public GameObject		buyByZombie;
	public UILabel			buyByCoinLabel;
	public UILabel			buyByZombieLabel;
	public GameObject		buyFullversion;

	public UILabel gunName;
	public UISprite damageSprite;
	public UISprite reloadSprite;

	public UILabel carName;
	public UISprite speedSprite;
	public UISprite handlingSprite;
	public UISprite durabilitySprite;
	public UILabel numberBullet;

	public UILabel armorName;
	public UILabel armorDesc;

	public UISprite missileDamage;
	public UISprite missileAreaOfEffect;
	public UILabel missileNumber;
	public UILabel missileName;

	public FreeLookCam freeLookCam;

	public GameObject fuelRefillRate;

	/// <summary>
	/// These index into the MenuData tables and, for missiles, into the profile's owned-missile
	/// list; every init*Info call below reads them.
	/// </summary>
	protected int				selectedCar;
	protected int				selectedArmor;
	protected int				selectedMissile;
	protected int				selectedGun;

	protected Vector3[]			initialGunPos;


	[HideInInspector]
	public MenuData.SHOP_PANEL		selectedPanel;
	protected MenuData.SHOP_PANEL	previousPanel;
	
	protected CarInfo			carInfo;
	protected GunInfo			gunInfo;
	protected ArmorInfo			armorInfo;
	protected MissileInfo		missileInfo;

	protected GameObject		mainCamObject;

	protected void initGunInfo()
	{
		this.gunInfo = MenuData.getGunInfo (this.selectedGun);
		this.gunName.text = gunInfo.name;
	}

	protected void initArmorInfo()
	{
		this.armorInfo = MenuData.getArmorInfo (this.selectedArmor);
		this.armorName.text = this.armorInfo.name;
		this.armorDesc.text = this.armorInfo.desc;
	}

	protected void initCarInfo()
	{
		this.carInfo = MenuData.getCarInfo (this.selectedCar);
		this.carName.text = this.carInfo.name;
		// The bullet value is shown scaled by 100, so 0.5 displays as "50".
		this.numberBullet.text = (this.carInfo.bullet*100).ToString ();
	}

	protected void initMissileInfo()
	{
		this.missileInfo = MenuData.getMissileInfo (this.selectedMissile);
		this.missileName.text = this.missileInfo.name;
		// The same index also picks the owned count from the player profile, so selectedMissile
		// must be valid for both the MenuData table and the profile's missile array.
		this.missileNumber.text = "Currently owned: " + ProfileManager.userProfile.missiles.missiles[this.selectedMissile].number;
	}
}
