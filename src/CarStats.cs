/*
 * Holds the run's counters as statics that other scripts read and write, seeds them when a run
 * starts, and adds them to the player profile when disabled. Awake creates the counters. Start
 * sets max HP, ammo and missiles from the chosen car, armor, gun and stored consumables.
 * LateUpdate turns distance into score, refreshes the HUD, and at 0 HP or less opens the save-me
 * panel and freezes time. Update then drains the panel's bar and, when it empties, resumes time
 * and enables CarDead.
 */
using System.Xml.Serialization;
using UnityEngine;
using com.dev.util;

public class CarStats : ExtendBehaviour
{
    /// <summary>
    /// The save-me price is this times 100; Start resets it to 1 each run.
    /// </summary>
    public static int saveMeCount = 1;

    public static SecurityHelper.SecuredInt bestScore;
    public static SecurityHelper.SecuredInt totalScore;
    public static SecurityHelper.SecuredInt totalKillZombie;
    public static SecurityHelper.SecuredInt totalCoin;
    public static SecurityHelper.SecuredInt ammo;
    public static SecurityHelper.SecuredInt missile;
    public static SecurityHelper.SecuredInt HP;
    public static SecurityHelper.SecuredInt maxHP;

	//GUI
	private SecurityHelper.SecuredInt  HPgui = new SecurityHelper.SecuredInt();
	public UILabel bestScoreLabel;
	public UILabel totalScoreLabel;
	public UILabel totalKillZombieLabel;
	public UILabel totalCoinLabel;
	public UILabel ammoLabel;
	public UILabel missileLabel;
	public UILabel percentHPLabel;
	public UISprite hpBar;
    //magnet power
    public static bool isMagnet;

    /// <summary>
    /// Frame time captured just before timeScale is set to 0, because Time.deltaTime reads 0 while
    /// paused; Update uses it to drain the save-me bar.
    /// </summary>
    private float tmpDeltatime;


    public override void Awake()
    {
        base.Awake();

        ProfileManager.init();
        bestScore = new SecurityHelper.SecuredInt();
        totalScore = new SecurityHelper.SecuredInt();
        totalKillZombie = new SecurityHelper.SecuredInt();
        totalCoin = new SecurityHelper.SecuredInt();
        ammo = new SecurityHelper.SecuredInt();
        missile = new SecurityHelper.SecuredInt();
        HP = new SecurityHelper.SecuredInt();
        maxHP = new SecurityHelper.SecuredInt();
        HPgui = new SecurityHelper.SecuredInt();
    }

    private void Start()
    {

        // Example: car 2 and armor 1 give 100 + 20 = 120, then 120 / 10 × 2 = 24 more, so 144.
        // Integer division drops any remainder.
        int max_hp_level = 100 + (int)GameData.car*10;
        max_hp_level += max_hp_level / 10 * ((int)GameData.armor + 1);
        saveMeCount = 1;
        maxHP.Value = max_hp_level;
        bestScore.Value = ProfileManager.userProfile.bestScore;
        bestScoreLabel.text = bestScore.Value.ToString();

        totalCoin.Value = 0;
        int startammo = (int)GameData.gun;
		// A negative cast gives 0; otherwise, e.g., gun 2 starts with 200 + 100 = 300 ammo.
		if (startammo > -1){
			ammo.Value = 200 + startammo * 50;
		}else {
			ammo.Value = 0;
		}

        int startmissile = (int)GameData.missile;
		if (startmissile > -1){
			missile.Value = ProfileManager.userProfile.missiles.missiles[startmissile].number;
		}else {
			missile.Value = 0;
		}
        
        // Each run consumes one stored missile box for +50 missiles and selects the first missile
        // type, with its stored missiles, if none is chosen.
        if (ProfileManager.userProfile.numberMissileBox > 0)
        {
            missile.Value += 50;
            ProfileManager.userProfile.numberMissileBox.setValue(ProfileManager.userProfile.numberMissileBox - 1);
            if (GameData.missile == GameData.MissileType.None)
            {
                GameData.missile = GameData.MissileType.Missile1;
                missile.Value += ProfileManager.userProfile.missiles.missiles[0].number;
            }
        }

        // A health potion is spent at every run start while any remain, adding 100 to max HP
        // before HP is filled to it.
        if (ProfileManager.userProfile.numberHealthPotion > 0)
        {
            maxHP.Value += 100;
            ProfileManager.userProfile.numberHealthPotion.setValue(ProfileManager.userProfile.numberHealthPotion - 1);
        }

        // HPgui mirrors the HP last shown, so LateUpdate rewrites the HP label and bar only when
        // HP changes.
        HPgui.Value = maxHP.Value;
        HP.Value = maxHP.Value;
        totalScore.Value = 0;
        totalKillZombie.Value = 0;
        

        //GUI
        percentHPLabel.text = string.Format("{0}/{1}", HP.Value, maxHP.Value);
    }

    private void Update()
    {
		if (GameController.Instance.saveMeGUI.activeSelf){
			if ( GameController.Instance.saveMeProgress.fillAmount > 0){
				// At 60 fps the captured 0.0167 s drains a full bar in 180 frames, about 3
				// seconds.
				GameController.Instance.saveMeProgress.fillAmount -= tmpDeltatime / 3;
			}else {
				GameController.Instance.saveMeProgress.fillAmount = 0;
				GameController.Instance.saveMeGUI.SetActive(false);
				Time.timeScale = 1;
                gameObject.GetComponent<CarDead>().enabled = true;
			}
		}
    }

    void LateUpdate()
    {
        // Score is distance plus 100, e.g. z = 300 gives 400, the point at which CarMovement
        // starts slowing a head start.
        totalScore.Value = Mathf.RoundToInt(transform.position.z + 100);

        //GUI
        totalScoreLabel.text = totalScore.Value.ToString();
        totalKillZombieLabel.text = totalKillZombie.Value.ToString();
        totalCoinLabel.text = totalCoin.Value.ToString();
        ammoLabel.text = ammo.Value.ToString();
        missileLabel.text = missile.Value.ToString();
        if (HPgui.Value != HP.Value)
        {
            HPgui.Value = HP.Value;
            percentHPLabel.text = string.Format("{0}/{1}", HP.Value, maxHP.Value);
            hpBar.fillAmount = (float)HP.Value / maxHP.Value;
            if (HP.Value <= 0)
            {
                percentHPLabel.text = string.Format("{0}/{1}", HP.Value, maxHP.Value);
                // The fill is forced to 0 because HP can be negative after a hit.
                hpBar.fillAmount = 0;

                GameController.Instance.saveMeGUI.SetActive(true);
                GameController.Instance.gamePlayGUI.SetActive(false);
                GameController.Instance.savePrice.text = string.Format("{0}", CarStats.saveMeCount * 100);
				tmpDeltatime = Time.deltaTime;
				Time.timeScale = 0;
            }
        }
    }

    void OnDisable()
    {
        // The missile type is read at disable time, so a type that a pickup selected during the
        // run receives the remaining count.
        int startmissile = (int)GameData.missile;
        if (ProfileManager.userProfile.bestScore < totalScore.Value)
        {
            ProfileManager.userProfile.bestScore.setValue(totalScore.Value);
        }
        ProfileManager.userProfile.coin.setValue(ProfileManager.userProfile.coin + totalCoin.Value);
        ProfileManager.userProfile.totalScore.setValue(ProfileManager.userProfile.totalScore + totalScore.Value);
        ProfileManager.userProfile.zombie.setValue(ProfileManager.userProfile.zombie + totalKillZombie.Value);

		// Only a selected missile type writes its count back; the whole profile is then saved.
		if (startmissile >= 0) {
			ProfileManager.userProfile.missiles.missiles[startmissile].number = missile.Value;		
			ProfileManager.userProfile.saveMissileData();
		}
        isMagnet = false;
        ProfileManager.saveAll();
    }
}
