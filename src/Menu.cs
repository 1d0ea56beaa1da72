/*
 * Runs the main menu screen: a shop with car, gun, armor and missile tabs, plus option, map-choice
 * and power-up screens, all switched through the selectedPanel field. Awake sets the fuel regen
 * interval from the profile's full-version flag, and Start restores the saved selections and opens
 * the car tab. Each frame, Update then handles Escape, banner ads, the stat bar animation, the
 * footer highlight and which purchase button is shown. next and prev cycle items and write the
 * choice to ProfileManager.userProfile, the buy handlers spend coin or zombie currency, play moves
 * shop → map choice → power-up → level load, and back reverses those steps.
 */
using System;
using UnityEngine;

public class Menu : BaseMenu
{
	public GameObject panelOpenCase;

	/// <summary>
	/// Runs before Start, so ProfileManager is loaded before any userProfile read.
	/// MenuData.FUEL_REGEN_DELTA is static, so this overwrites its value of 300 for the whole app:
	/// full-version profiles get 300 and hide the refill-rate object, and others get 900.
	/// </summary>
	private void Awake()
	{
		// Must come first, because the branch below and everything in Start read
		// ProfileManager.userProfile.
		ProfileManager.init();
		if (!ProfileManager.userProfile.isFullVersion)
		{
			MenuData.FUEL_REGEN_DELTA = 900;
		}
		else
		{
			this.fuelRefillRate.SetActive(false);
			MenuData.FUEL_REGEN_DELTA = 300;
		}
	}

	private void Start()
	{
		this.mainCamObject = Camera.main.transform.root.gameObject;
		// The time the free case was last offered is kept as DateTime ticks in a PlayerPrefs
		// string under this key. When the key is absent, the default is DateTime.MinValue ticks
		// (0), so the elapsed span is huge and the free roll is offered. long.Parse throws if the
		// stored string is not a number.
		string key = "occsgo";
		long lastOpenTicks = long.Parse(PlayerPrefs.GetString(key, DateTime.MinValue.Ticks.ToString()));
		// Example: ticks from 30 hours ago give TotalHours 30 ≥ 24, so the case panel opens and
		// RollGift.isFreeRoll becomes true. At 5 hours the panel stays hidden and isFreeRoll is
		// false. DateTime.Now is local time.
		TimeSpan ts = new TimeSpan(DateTime.Now.Ticks - lastOpenTicks);
		if (ts.TotalHours >= 24.0)
		{
			this.panelOpenCase.SetActive(true);
			RollGift.isFreeRoll = true;
		}
		else
		{
			RollGift.isFreeRoll = false;
		}
		this.headerPanelScript.init();
		this.optionPanelScript.init();
		this.powerUpPanelScript.init();
		this.chooseMapPanelScript.init();
		// Records each gun's starting world position, indexed like guns. Every later showing of a
		// gun puts it back at this spot before activating it.
		this.initialGunPos = new Vector3[this.guns.Length];
		for (int i = 0; i < this.initialGunPos.Length; i++)
		{
			this.initialGunPos[i] = this.guns[i].transform.position;
		}
		// A stored value of -1 means nothing is selected and is clamped to 0 here, so later array
		// indexing stays valid. Only the local fields change, not the profile. Armor and gun
		// models are activated only for a real stored selection. The armor is looked up in the
		// current car's own armor list.
		this.selectedCar = ProfileManager.userProfile.shop.selectedCar;
		this.selectedArmor = ProfileManager.userProfile.shop.selectedArmor;
		this.selectedMissile = ProfileManager.userProfile.shop.selectedMissile;
		this.selectedGun = ProfileManager.userProfile.shop.selectedGun;
		if (this.selectedArmor == -1)
		{
			this.selectedArmor = 0;
		}
		else
		{
			this.armors[this.selectedCar].armors[this.selectedArmor].SetActive(true);
		}
		if (this.selectedMissile == -1)
		{
			this.selectedMissile = 0;
		}
		if (this.selectedGun == -1)
		{
			this.selectedGun = 0;
		}
		else
		{
			this.guns[this.selectedGun].transform.position = this.initialGunPos[this.selectedGun];
			this.guns[this.selectedGun].SetActive(true);
		}
		// Makes the car tab the first one shown. This call also plays the click sound.
		this.chooseCarsPanel();
	}

	private void Update()
	{
		// Escape takes the same route as the on-screen back button and skips the rest of this
		// frame's work.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			this.back();
		}
		else
		{
			// Shop tabs hide the banner, while option, power-up and map screens show it.
			// NOT_SELECTED, the only enum value without a case, falls to the default and requests
			// the interstitial ad every frame it stays selected.
			switch (this.selectedPanel)
			{
			case MenuData.SHOP_PANEL.MISSILE:
				AdsManager.hideBanner();
				// Stats are on a 0–10 scale, so dividing by 10 gives a fillAmount of 0–1. Lerp
				// with Time.deltaTime * 5 closes part of the remaining gap each frame, so the bars
				// slide toward new values. At 60 fps the factor is about 0.083, so a bar at 0.2
				// aiming for 0.5 moves to about 0.225.
				this.missileDamage.fillAmount = Mathf.Lerp(this.missileDamage.fillAmount, this.missileInfo.damage / 10f, Time.deltaTime * 5f);
				this.missileAreaOfEffect.fillAmount = Mathf.Lerp(this.missileAreaOfEffect.fillAmount, this.missileInfo.areaOfEffect / 10f, Time.deltaTime * 5f);
				break;
			case MenuData.SHOP_PANEL.CAR:
				AdsManager.hideBanner();
				this.speedSprite.fillAmount = Mathf.Lerp(this.speedSprite.fillAmount, this.carInfo.speed / 10f, Time.deltaTime * 5f);
				this.handlingSprite.fillAmount = Mathf.Lerp(this.handlingSprite.fillAmount, this.carInfo.handling / 10f, Time.deltaTime * 5f);
				this.durabilitySprite.fillAmount = Mathf.Lerp(this.durabilitySprite.fillAmount, this.carInfo.durability / 10f, Time.deltaTime * 5f);
				break;
			case MenuData.SHOP_PANEL.GUN:
				AdsManager.hideBanner();
				this.damageSprite.fillAmount = Mathf.Lerp(this.damageSprite.fillAmount, this.gunInfo.damage / 10f, Time.deltaTime * 5f);
				this.reloadSprite.fillAmount = Mathf.Lerp(this.reloadSprite.fillAmount, this.gunInfo.fireRate / 10f, Time.deltaTime * 5f);
				break;
			case MenuData.SHOP_PANEL.ARMOR:
				AdsManager.hideBanner();
				break;
			case MenuData.SHOP_PANEL.OPTION:
				AdsManager.showBanner();
				break;
			case MenuData.SHOP_PANEL.POWER_UP:
				AdsManager.showBanner();
				break;
			case MenuData.SHOP_PANEL.CHOOSE_MAP:
				AdsManager.showBanner();
				break;
			default:
				AdsManager.showInterestialAd("gameexit");
				break;
			}
			// The footer highlight and purchase buttons are recomputed every frame, not on change.
			// That keeps them correct after purchases and selection changes without an explicit
			// refresh.
			this.footerPanelScript.highlightSelectedPanel();
			this.updatePrice();
		}
	}

	/// <summary>
	/// Reverses shopToQuit: restores the camera, header, shop and play button and hides the quit
	/// dialog. selectedPanel is left as it was.
	/// </summary>
	public void closeQuit()
	{
		this.mainCamObject.SetActive(true);
		this.header.SetActive(true);
		this.shopPanel.SetActive(true);
		this.playButton.SetActive(true);
		this.backgroundPanel.SetActive(false);
		this.quitGamePanel.SetActive(false);
	}

	/// <summary>
	/// Stores the current panel in previousPanel, because backFromOption uses it to decide where to
	/// return. Leaving power-up or map choice hides only that panel and the play button. Leaving
	/// any shop tab hides the whole shop through shopToOption.
	/// </summary>
	public void openOption()
	{
		this.mainCamObject.SetActive(false);
		this.soundManager.playClick();
		this.previousPanel = this.selectedPanel;
		this.selectedPanel = MenuData.SHOP_PANEL.OPTION;
		this.optionPanel.SetActive(true);
		switch (this.previousPanel)
		{
		case MenuData.SHOP_PANEL.POWER_UP:
			this.playButton.SetActive(false);
			this.powerUpPanel.SetActive(false);
			break;
		case MenuData.SHOP_PANEL.CHOOSE_MAP:
			this.playButton.SetActive(false);
			this.chooseMapPanel.SetActive(false);
			break;
		default:
			this.shopToOption();
			break;
		}
	}

	/// <summary>
	/// The four choose*Panel methods share one order. selectedPanel must be set before
	/// hideOtherShopPanel, which reads it to pick the visible tab and 3D groups. Then the item info
	/// is loaded, the current model is shown and the camera target is changed.
	/// </summary>
	public void chooseMissilesPanel()
	{
		this.soundManager.playClick();
		this.selectedPanel = MenuData.SHOP_PANEL.MISSILE;
		this.hideOtherShopPanel();
		this.initMissileInfo();
		this.missiles[this.selectedMissile].SetActive(true);
		this.freeLookCam.changeTargetToCar();
	}

	/// <summary>
	/// The gun is moved back to its position captured in Start before it is shown, and the camera
	/// targets the gun instead of the car.
	/// </summary>
	public void chooseGunPanel()
	{
		this.soundManager.playClick();
		this.selectedPanel = MenuData.SHOP_PANEL.GUN;
		this.hideOtherShopPanel();
		this.initGunInfo();
		this.guns[this.selectedGun].transform.position = this.initialGunPos[this.selectedGun];
		this.guns[this.selectedGun].SetActive(true);
		this.freeLookCam.changeTargetToGun();
	}

	/// <summary>
	/// The armor model comes from the current car's armor set, so selectedArmor is an index into
	/// that car's list.
	/// </summary>
	public void chooseArmorPanel()
	{
		this.soundManager.playClick();
		this.selectedPanel = MenuData.SHOP_PANEL.ARMOR;
		this.hideOtherShopPanel();
		this.initArmorInfo();
		this.armors[this.selectedCar].armors[this.selectedArmor].SetActive(true);
		this.freeLookCam.changeTargetToCar();
	}

	/// <summary>
	/// Also called from Start and chooseMapToShop, so returning from map choice always lands on the
	/// car tab.
	/// </summary>
	public void chooseCarsPanel()
	{
		this.soundManager.playClick();
		this.selectedPanel = MenuData.SHOP_PANEL.CAR;
		this.hideOtherShopPanel();
		this.initCarInfo();
		this.cars[this.selectedCar].SetActive(true);
		this.freeLookCam.changeTargetToCar();
	}

	/// <summary>
	/// All four tab panels are turned off, then the one matching selectedPanel is turned back on.
	/// The missile tab shows only the missiles group, while the car, gun and armor tabs show the
	/// cars and guns groups. Any non-shop panel, such as CHOOSE_MAP from shopToChooseMap, hides all
	/// three groups.
	/// </summary>
	private void hideOtherShopPanel()
	{
		this.carsPanel.SetActive(false);
		this.missilesPanel.SetActive(false);
		this.gunsPanel.SetActive(false);
		this.armorPanel.SetActive(false);
		bool carsGroupActive = false;
		bool missilesGroupActive = false;
		bool gunsGroupActive = false;
		switch (this.selectedPanel)
		{
		case MenuData.SHOP_PANEL.MISSILE:
			this.missilesPanel.SetActive(true);
			missilesGroupActive = true;
			break;
		case MenuData.SHOP_PANEL.CAR:
			this.carsPanel.SetActive(true);
			carsGroupActive = true;
			gunsGroupActive = true;
			break;
		case MenuData.SHOP_PANEL.GUN:
			this.gunsPanel.SetActive(true);
			carsGroupActive = true;
			gunsGroupActive = true;
			break;
		case MenuData.SHOP_PANEL.ARMOR:
			this.armorPanel.SetActive(true);
			carsGroupActive = true;
			gunsGroupActive = true;
			break;
		}
		this.carsGroup.SetActive(carsGroupActive);
		this.missilesGroup.SetActive(missilesGroupActive);
		this.gunsGroup.SetActive(gunsGroupActive);
	}

	/// <summary>
	/// buyFullversion stays off unless a branch turns it on. Missiles and guns use the coin button,
	/// and cars and armor use the zombie button. Without the full version, the full-version button
	/// replaces the buy button for missile ≥ 4, car ≥ 4, gun ≥ 5 or armor 2 and up. Example: a
	/// non-full profile on an unbought car 2 sees the zombie price 2000, and on car 5 it sees
	/// buy-full-version. On non-shop panels only buyFullversion is cleared.
	/// </summary>
	private void updatePrice()
	{
		this.buyFullversion.SetActive(false);
		switch (this.selectedPanel)
		{
		// Missiles are bought repeatedly and counted, so there is no ownership check. The price
		// stays visible, and this runs each frame, so the button hidden by buyByCoinOnClick
		// reappears on the next frame.
		case MenuData.SHOP_PANEL.MISSILE:
			this.buyByZombie.SetActive(false);
			if (ProfileManager.userProfile.isFullVersion)
			{
				this.buyByCoin.SetActive(true);
				this.buyByCoinLabel.text = MenuData.getMissilePrice(this.selectedMissile).ToString();
			}
			else if (this.selectedMissile >= 4)
			{
				this.buyByCoin.SetActive(false);
				this.buyFullversion.SetActive(true);
			}
			else
			{
				this.buyByCoin.SetActive(true);
				this.buyByCoinLabel.text = MenuData.getMissilePrice(this.selectedMissile).ToString();
			}
			break;
		case MenuData.SHOP_PANEL.CAR:
			this.buyByCoin.SetActive(false);
			if (ProfileManager.userProfile.isFullVersion)
			{
				if (ProfileManager.userProfile.cars.boughtCars[this.selectedCar])
				{
					this.buyByZombie.SetActive(false);
				}
				else
				{
					this.buyByZombie.SetActive(true);
					this.buyByZombieLabel.text = MenuData.getCarPrice(this.selectedCar).ToString();
				}
			}
			else if (this.selectedCar >= 4)
			{
				this.buyByZombie.SetActive(false);
				this.buyFullversion.SetActive(true);
			}
			else if (ProfileManager.userProfile.cars.boughtCars[this.selectedCar])
			{
				this.buyByZombie.SetActive(false);
			}
			else
			{
				this.buyByZombie.SetActive(true);
				this.buyByZombieLabel.text = MenuData.getCarPrice(this.selectedCar).ToString();
			}
			break;
		case MenuData.SHOP_PANEL.GUN:
			this.buyByZombie.SetActive(false);
			if (ProfileManager.userProfile.isFullVersion)
			{
				if (ProfileManager.userProfile.guns.guns[this.selectedGun].isBought)
				{
					this.buyByCoin.SetActive(false);
				}
				else
				{
					this.buyByCoin.SetActive(true);
					this.buyByCoinLabel.text = MenuData.getGunPrice(this.selectedGun).ToString();
				}
			}
			else if (this.selectedGun >= 5)
			{
				this.buyByCoin.SetActive(false);
				this.buyFullversion.SetActive(true);
			}
			else if (ProfileManager.userProfile.guns.guns[this.selectedGun].isBought)
			{
				this.buyByCoin.SetActive(false);
			}
			else
			{
				this.buyByCoin.SetActive(true);
				this.buyByCoinLabel.text = MenuData.getGunPrice(this.selectedGun).ToString();
			}
			break;
		case MenuData.SHOP_PANEL.ARMOR:
			this.buyByCoin.SetActive(false);
			if (ProfileManager.userProfile.isFullVersion)
			{
				if (ProfileManager.userProfile.armors.boughtArmors[this.selectedArmor])
				{
					this.buyByZombie.SetActive(false);
				}
				else
				{
					this.buyByZombie.SetActive(true);
					this.buyByZombieLabel.text = MenuData.getArmorPrice(this.selectedArmor).ToString();
				}
			}
			else if (this.selectedArmor > 1)
			{
				this.buyByZombie.SetActive(false);
				this.buyFullversion.SetActive(true);
			}
			else if (ProfileManager.userProfile.armors.boughtArmors[this.selectedArmor])
			{
				this.buyByZombie.SetActive(false);
			}
			else
			{
				this.buyByZombie.SetActive(true);
				this.buyByZombieLabel.text = MenuData.getArmorPrice(this.selectedArmor).ToString();
			}
			break;
		}
	}

	/// <summary>
	/// Steps to the next item, wrapping past the end back to 0, and saves the new selection to the
	/// profile if the item is owned.
	/// </summary>
	public void next()
	{
		this.soundManager.playClick();
		switch (this.selectedPanel)
		{
		case MenuData.SHOP_PANEL.MISSILE:
			this.missiles[this.selectedMissile].SetActive(false);
			// Example: with 7 missile objects, index 6 + 1 gives 7 % 7 = 0, wrapping to the first.
			this.selectedMissile = (this.selectedMissile + 1) % this.missiles.Length;
			this.missiles[this.selectedMissile].SetActive(true);
			this.initMissileInfo();
			ProfileManager.userProfile.selectMissile(this.selectedMissile);
			break;
		case MenuData.SHOP_PANEL.GUN:
			this.guns[this.selectedGun].SetActive(false);
			this.selectedGun = (this.selectedGun + 1) % this.guns.Length;
			this.guns[this.selectedGun].transform.position = this.initialGunPos[this.selectedGun];
			this.guns[this.selectedGun].SetActive(true);
			this.initGunInfo();
			ProfileManager.userProfile.selectGun(this.selectedGun);
			break;
		case MenuData.SHOP_PANEL.ARMOR:
			this.armors[this.selectedCar].armors[this.selectedArmor].SetActive(false);
			// Armor wraps at the length of the current car's armor list, not at a shared count.
			this.selectedArmor = (this.selectedArmor + 1) % this.armors[this.selectedCar].armors.Length;
			this.armors[this.selectedCar].armors[this.selectedArmor].SetActive(true);
			this.initArmorInfo();
			ProfileManager.userProfile.selectArmor(this.selectedArmor);
			break;
		case MenuData.SHOP_PANEL.CAR:
			this.cars[this.selectedCar].SetActive(false);
			this.selectedCar = (this.selectedCar + 1) % this.cars.Length;
			this.cars[this.selectedCar].SetActive(true);
			this.initCarInfo();
			ProfileManager.userProfile.selectCar(this.selectedCar);
			break;
		}
	}

	/// <summary>
	/// Mirror of next: decrements instead, and wraps below 0 to the last index (0 → Length - 1). On
	/// non-shop panels only the click sound plays.
	/// </summary>
	public void prev()
	{
		this.soundManager.playClick();
		switch (this.selectedPanel)
		{
		case MenuData.SHOP_PANEL.MISSILE:
			this.missiles[this.selectedMissile].SetActive(false);
			this.selectedMissile--;
			if (this.selectedMissile < 0)
			{
				this.selectedMissile = this.missiles.Length - 1;
			}
			this.missiles[this.selectedMissile].SetActive(true);
			this.initMissileInfo();
			ProfileManager.userProfile.selectMissile(this.selectedMissile);
			break;
		case MenuData.SHOP_PANEL.GUN:
			this.guns[this.selectedGun].SetActive(false);
			this.selectedGun--;
			if (this.selectedGun < 0)
			{
				this.selectedGun = this.guns.Length - 1;
			}
			this.guns[this.selectedGun].transform.position = this.initialGunPos[this.selectedGun];
			this.guns[this.selectedGun].SetActive(true);
			this.initGunInfo();
			ProfileManager.userProfile.selectGun(this.selectedGun);
			break;
		case MenuData.SHOP_PANEL.ARMOR:
			this.armors[this.selectedCar].armors[this.selectedArmor].SetActive(false);
			this.selectedArmor--;
			if (this.selectedArmor < 0)
			{
				this.selectedArmor = this.armors[this.selectedCar].armors.Length - 1;
			}
			this.armors[this.selectedCar].armors[this.selectedArmor].SetActive(true);
			this.initArmorInfo();
			ProfileManager.userProfile.selectArmor(this.selectedArmor);
			break;
		case MenuData.SHOP_PANEL.CAR:
			this.cars[this.selectedCar].SetActive(false);
			this.selectedCar--;
			if (this.selectedCar < 0)
			{
				this.selectedCar = this.cars.Length - 1;
			}
			this.cars[this.selectedCar].SetActive(true);
			this.initCarInfo();
			ProfileManager.userProfile.selectCar(this.selectedCar);
			break;
		}
	}

	/// <summary>
	/// Handles only the missile and gun tabs. If the balance covers the price, it deducts the
	/// price, updates and saves that data section, reselects the item, hides the button and flushes
	/// PlayerPrefs. Otherwise it opens the coin payment menu. Example: 20 coins buying missile 2
	/// (price 12) leaves 8 and adds one to its count.
	/// </summary>
	public void buyByCoinOnClick()
	{
		switch (this.selectedPanel)
		{
		case MenuData.SHOP_PANEL.MISSILE:
			if (ProfileManager.userProfile.coin >= MenuData.getMissilePrice(this.selectedMissile))
			{
				ProfileManager.userProfile.coin.setValue(ProfileManager.userProfile.coin - MenuData.getMissilePrice(this.selectedMissile));
				ProfileManager.userProfile.missiles.missiles[this.selectedMissile].number++;
				ProfileManager.userProfile.saveMissileData();
				ProfileManager.userProfile.selectMissile(this.selectedMissile);
				this.buyByCoin.gameObject.SetActive(false);
				// Missile purchases add to a count rather than set a flag, so the owned label is
				// refreshed here.
				this.missileNumber.text = "Currently owned: " + ProfileManager.userProfile.missiles.missiles[this.selectedMissile].number;
				PlayerPrefs.Save();
			}
			else
			{
				PaymentMenu.loadPaymentMenu(PaymentMenu.PAYMENT_TYPE.COIN);
			}
			break;
		case MenuData.SHOP_PANEL.GUN:
			if (ProfileManager.userProfile.coin >= MenuData.getGunPrice(this.selectedGun))
			{
				ProfileManager.userProfile.coin.setValue(ProfileManager.userProfile.coin - MenuData.getGunPrice(this.selectedGun));
				ProfileManager.userProfile.guns.guns[this.selectedGun].isBought = true;
				ProfileManager.userProfile.saveGunData();
				ProfileManager.userProfile.selectGun(this.selectedGun);
				this.buyByCoin.gameObject.SetActive(false);
				PlayerPrefs.Save();
			}
			else
			{
				PaymentMenu.loadPaymentMenu(PaymentMenu.PAYMENT_TYPE.COIN);
			}
			break;
		}
	}

	/// <summary>
	/// Same flow as buyByCoinOnClick but for cars and armor, paid in zombie currency, with the
	/// ZOMBIE payment menu as fallback. Armor ownership is stored by armor index alone, not per
	/// car.
	/// </summary>
	public void buyByZombieOnClick()
	{
		switch (this.selectedPanel)
		{
		case MenuData.SHOP_PANEL.CAR:
			if (ProfileManager.userProfile.zombie >= MenuData.getCarPrice(this.selectedCar))
			{
				ProfileManager.userProfile.zombie.setValue(ProfileManager.userProfile.zombie - MenuData.getCarPrice(this.selectedCar));
				ProfileManager.userProfile.cars.boughtCars[this.selectedCar] = true;
				ProfileManager.userProfile.saveCarData();
				ProfileManager.userProfile.selectCar(this.selectedCar);
				this.buyByZombie.gameObject.SetActive(false);
				PlayerPrefs.Save();
			}
			else
			{
				PaymentMenu.loadPaymentMenu(PaymentMenu.PAYMENT_TYPE.ZOMBIE);
			}
			break;
		case MenuData.SHOP_PANEL.ARMOR:
			if (ProfileManager.userProfile.zombie >= MenuData.getArmorPrice(this.selectedArmor))
			{
				ProfileManager.userProfile.zombie.setValue(ProfileManager.userProfile.zombie - MenuData.getArmorPrice(this.selectedArmor));
				ProfileManager.userProfile.armors.boughtArmors[this.selectedArmor] = true;
				ProfileManager.userProfile.saveArmorData();
				ProfileManager.userProfile.selectArmor(this.selectedArmor);
				this.buyByZombie.gameObject.SetActive(false);
				PlayerPrefs.Save();
			}
			else
			{
				PaymentMenu.loadPaymentMenu(PaymentMenu.PAYMENT_TYPE.ZOMBIE);
			}
			break;
		}
	}

	public void buyFullVersion()
	{
		MenuData.buyFullVersion();
	}

	/// <summary>
	/// Advances one step of the flow per call: shop tab → map choice → power-up → level load.
	/// ProfileManager.saveAll runs after every branch, including when the fuel payment menu opens.
	/// </summary>
	public void play()
	{
		this.soundManager.playClick();
		switch (this.selectedPanel)
		{
		case MenuData.SHOP_PANEL.POWER_UP:
			// Needs at least one fuel. The header bar shows fuel / 10, so 7 fuel left after
			// spending one gives 0.7.
			if (ProfileManager.userProfile.fuel > 0)
			{
				ProfileManager.userProfile.fuel.setValue(ProfileManager.userProfile.fuel - 1);
				this.headerPanelScript.fuelSprite.fillAmount = ProfileManager.userProfile.fuel / 10f;
				// Reads the profile's stored indices, not the local fields that Start clamped from
				// -1 to 0. Each index is cast to a GameData enum, so the enum order must match the
				// shop indices.
				GameData.car = (GameData.CarType)ProfileManager.userProfile.shop.selectedCar;
				GameData.armor = (GameData.ArmorType)ProfileManager.userProfile.shop.selectedArmor;
				GameData.gun = (GameData.GunType)ProfileManager.userProfile.shop.selectedGun;
				GameData.missile = (GameData.MissileType)ProfileManager.userProfile.shop.selectedMissile;
				// Double reward and head start each use up one stored charge, if any, and only
				// ever set their GameData flag to true here.
				if (ProfileManager.userProfile.numberDoubleReward > 0)
				{
					ProfileManager.userProfile.numberDoubleReward.setValue(ProfileManager.userProfile.numberDoubleReward - 1);
					GameData.isDoubleReward = true;
				}
				if (ProfileManager.userProfile.numberHeadStart > 0)
				{
					ProfileManager.userProfile.numberHeadStart.setValue(ProfileManager.userProfile.numberHeadStart - 1);
					GameData.isHeadStartEnable = true;
				}
				// Each of the three chapters loads its own scene through AutoFade.
				switch (MenuData.selected_map)
				{
				case MenuData.MAP.CHAPTER_1:
					AutoFade.LoadLevel("ScenePlay");
					break;
				case MenuData.MAP.CHAPTER_2:
					AutoFade.LoadLevel("ScenePlay1");
					break;
				case MenuData.MAP.CHAPTER_3:
					AutoFade.LoadLevel("ScenePlay2");
					break;
				}
			}
			else
			{
				PaymentMenu.loadPaymentMenu(PaymentMenu.PAYMENT_TYPE.FUEL);
			}
			break;
		case MenuData.SHOP_PANEL.CHOOSE_MAP:
			this.chooseMapToPowerUp();
			break;
		default:
			this.shopToChooseMap();
			break;
		}
		ProfileManager.saveAll();
	}

	public void back()
	{
		// Back is ignored while RollGift.isRolling is set, so a running gift roll cannot be left.
		// Otherwise option returns to the previous panel, map choice goes to the shop, power-up
		// goes to map choice, and every other panel goes to shopToQuit.
		if (RollGift.isRolling)
		{
			return;
		}
		this.soundManager.playClick();
		switch (this.selectedPanel)
		{
		case MenuData.SHOP_PANEL.OPTION:
			this.backFromOption();
			break;
		case MenuData.SHOP_PANEL.CHOOSE_MAP:
			this.chooseMapToShop();
			break;
		case MenuData.SHOP_PANEL.POWER_UP:
			this.powerUpToChooseMap();
			break;
		default:
			this.shopToQuit();
			break;
		}
	}

	private void shopToQuit()
	{
		// An open case panel takes priority: the first back closes it and restores the camera, and
		// a second back shows the quit dialog.
		if (this.panelOpenCase.activeSelf)
		{
			this.panelOpenCase.SetActive(false);
			this.mainCamObject.SetActive(true);
			return;
		}
		this.mainCamObject.SetActive(false);
		this.header.SetActive(false);
		this.shopPanel.SetActive(false);
		this.playButton.SetActive(false);
		this.backgroundPanel.SetActive(true);
		this.quitGamePanel.SetActive(true);
	}

	/// <summary>
	/// Does not set selectedPanel itself, because chooseCarsPanel sets it to CAR.
	/// </summary>
	private void chooseMapToShop()
	{
		this.mainCamObject.SetActive(true);
		this.chooseCarsPanel();
		this.shopPanel.SetActive(true);
		this.backgroundPanel.SetActive(false);
		this.chooseMapPanel.SetActive(false);
	}

	private void shopToChooseMap()
	{
		// selectedPanel is set before hideOtherShopPanel so that the call hides every tab panel
		// and 3D group. The map dialog is closed so the screen opens on the map list.
		this.selectedPanel = MenuData.SHOP_PANEL.CHOOSE_MAP;
		this.shopPanel.SetActive(false);
		this.backgroundPanel.SetActive(true);
		this.chooseMapPanel.SetActive(true);
		this.hideOtherShopPanel();
		this.chooseMapPanelScript.chooseMapDialog.gameObject.SetActive(false);
		this.mainCamObject.SetActive(false);
	}

	private void powerUpToChooseMap()
	{
		this.selectedPanel = MenuData.SHOP_PANEL.CHOOSE_MAP;
		this.chooseMapPanel.SetActive(true);
		this.powerUpPanel.SetActive(false);
	}

	private void chooseMapToPowerUp()
	{
		// Re-initialises the power-up script on every entry, not only in Start.
		this.powerUpPanelScript.init();
		this.selectedPanel = MenuData.SHOP_PANEL.POWER_UP;
		this.chooseMapPanel.SetActive(false);
		this.powerUpPanel.SetActive(true);
	}

	/// <summary>
	/// The counterpart of shopToOption: restores the camera, shop and play button and hides the
	/// background.
	/// </summary>
	private void optionToShop()
	{
		this.mainCamObject.SetActive(true);
		this.shopPanel.SetActive(true);
		this.playButton.SetActive(true);
		this.backgroundPanel.SetActive(false);
	}

	private void shopToOption()
	{
		this.mainCamObject.SetActive(false);
		this.shopPanel.SetActive(false);
		this.playButton.SetActive(false);
		this.backgroundPanel.SetActive(true);
	}

	/// <summary>
	/// Shop tabs restore the shop and re-enter the same tab, whose choose*Panel call also sets
	/// selectedPanel. Map choice and power-up restore their panel and set selectedPanel directly,
	/// and the camera stays off, as it is on those screens. Any other previousPanel only hides the
	/// option panel and leaves selectedPanel as OPTION.
	/// </summary>
	private void backFromOption()
	{
		this.optionPanel.SetActive(false);
		switch (this.previousPanel)
		{
		case MenuData.SHOP_PANEL.MISSILE:
			this.optionToShop();
			this.chooseMissilesPanel();
			break;
		case MenuData.SHOP_PANEL.GUN:
			this.optionToShop();
			this.chooseGunPanel();
			break;
		case MenuData.SHOP_PANEL.ARMOR:
			this.optionToShop();
			this.chooseArmorPanel();
			break;
		case MenuData.SHOP_PANEL.CAR:
			this.optionToShop();
			this.chooseCarsPanel();
			break;
		case MenuData.SHOP_PANEL.CHOOSE_MAP:
			this.playButton.SetActive(true);
			this.chooseMapPanel.SetActive(true);
			this.selectedPanel = MenuData.SHOP_PANEL.CHOOSE_MAP;
			break;
		case MenuData.SHOP_PANEL.POWER_UP:
			this.playButton.SetActive(true);
			this.powerUpPanel.SetActive(true);
			this.selectedPanel = MenuData.SHOP_PANEL.POWER_UP;
			break;
		}
	}

	/// <summary>
	/// Shows the case panel without touching RollGift.isFreeRoll or the camera. CloseOpenCasePanel
	/// and shopToQuit re-enable the camera when closing it.
	/// </summary>
	public void caseClick()
	{
		this.panelOpenCase.SetActive(true);
	}

	public void CloseOpenCasePanel()
	{
		this.panelOpenCase.SetActive(false);
		this.mainCamObject.SetActive(true);
	}

	/// <summary>
	/// Loads the FreeCoin scene through AutoFade's fade transition.
	/// </summary>
	public void loadFreeScene()
	{
		AutoFade.LoadLevel("FreeCoin");
	}
}
