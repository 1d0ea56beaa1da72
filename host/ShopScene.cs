// The "Shop" level: the menu and its panels, 9 cars with 4 armors each, 8 guns, 7 missiles, the gift case and
// the preview camera.
using System;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Builds the menu in the order its lookups need. The panels are made first and Fill runs next;
    /// the Move calls and the car, gun and missile groups then read fields that Fill must have set.
    /// buyByCoin and buyByZombie are moved before their own labels are moved under them.
    /// </summary>
    private static void Shop()
    {
        Menu menu = Obj("Menu").With<Menu>();
        Transform ui = menu.transform;
        menu.soundManager = Script<SoundManager>();
        // Only the header and footer panels start active.
        menu.headerPanelScript = Panel<HeaderPanel>(menu, true);
        menu.header = menu.headerPanelScript.gameObject;
        Move(menu.headerPanelScript, menu.headerPanelScript.timeSprite.transform, "minuteLabel", "secondLabel");
        menu.optionPanelScript = Panel<OptionPanel>(menu, false);
        menu.optionPanel = menu.optionPanelScript.gameObject;
        menu.optionPanelScript.selectedSprite = Many<UISprite>(2, menu.optionPanel.transform, "selectedSprite");
        menu.chooseMapPanelScript = Panel<ChooseMapPanel>(menu, false);
        menu.chooseMapPanel = menu.chooseMapPanelScript.gameObject;
        ChooseMapPanel maps = menu.chooseMapPanelScript;
        Move(maps, maps.chooseMapDialog.transform, "unlockNotice", "unlockPrice");
        // The dialog is hidden only after its two labels have been moved under it.
        maps.chooseMapDialog.gameObject.SetActive(false);
        maps.selectLabel = Many<UILabel>(3, maps.transform, "selectLabel");
        // All three map labels start with the same text.
        Array.ForEach(maps.selectLabel, l => l.text = "Selected");
        menu.powerUpPanelScript = Panel<PowerUpPanel>(menu, false);
        menu.powerUpPanel = menu.powerUpPanelScript.gameObject;
        menu.quitGamePanel = Panel<QuitGamePanel>(menu, false).gameObject;
        menu.shopPanel = Obj("shopPanel", ui);
        menu.footerPanelScript = Panel<FooterPanel>(menu, true);
        // The footer is made under the menu and then moved under the shop panel, so it is shown
        // and hidden with that panel.
        menu.footerPanelScript.transform.parent = menu.shopPanel.transform;
        menu.carsPanel = Obj("carsPanel", menu.shopPanel.transform);
        menu.gunsPanel = Obj("gunsPanel", menu.shopPanel.transform);
        menu.armorPanel = Obj("armorPanel", menu.shopPanel.transform);
        menu.missilesPanel = Obj("missilesPanel", menu.shopPanel.transform);
        menu.backgroundPanel = Obj("backgroundPanel", ui, false);
        menu.panelOpenCase = Obj("panelOpenCase", ui, false);
        Fill(menu);
        Move(menu, menu.carsPanel.transform, "carName", "speedSprite", "handlingSprite", "durabilitySprite", "numberBullet");
        Move(menu, menu.gunsPanel.transform, "gunName", "damageSprite", "reloadSprite");
        Move(menu, menu.armorPanel.transform, "armorName", "armorDesc");
        Move(menu, menu.missilesPanel.transform, "missileDamage", "missileAreaOfEffect", "missileNumber", "missileName");
        Move(menu, menu.shopPanel.transform, "buyByCoin", "buyByZombie", "buyFullversion");
        Move(menu, menu.buyByCoin.transform, "buyByCoinLabel");
        Move(menu, menu.buyByZombie.transform, "buyByZombieLabel");

        menu.cars = Objects(MenuData.NUMBER_CAR, menu.carsGroup.transform, "Car");
        menu.armors = new CarArmor[menu.cars.Length];
        // Each car holds one Armor object with NUMBER_ARMOR armor children, and menu.armors[i]
        // belongs to menu.cars[i].
        for (int i = 0; i < menu.cars.Length; i++)
        {
            menu.armors[i] = Obj("Armor", menu.cars[i].transform).With<CarArmor>();
            menu.armors[i].armors = Objects(MenuData.NUMBER_ARMOR, menu.armors[i].transform, "Armor");
        }
        // The gun group is set 2 right and 1 up before the guns are made under it.
        menu.gunsGroup.transform.position = new Vector3(2f, 1f, 0f);
        menu.guns = Objects(MenuData.NUMBER_GUNS, menu.gunsGroup.transform, "Gun");
        menu.missiles = Objects(MenuData.NUMBER_MISSILES, menu.missilesGroup.transform, "Missile");

        menu.freeLookCam = Script<FreeLookCam>();
        // The preview camera sits 2 up and 6 back and is given both the car group and the gun
        // group; its child camera carries the "MainCamera" tag.
        menu.freeLookCam.transform.position = new Vector3(0f, 2f, -6f);
        menu.freeLookCam.car = menu.carsGroup.transform;
        menu.freeLookCam.gun = menu.gunsGroup.transform;
        Obj("MainCamera", menu.freeLookCam.transform).With<Camera>().tag = "MainCamera";

        // The gift case: the spin button on RollGift's object and a reel of slots named after the prizes.
        RollGift roll = Obj("RollGift", menu.panelOpenCase.transform).With<RollGift>();
        // Because this object has a UIButton, Host's Click checks the button's isEnabled before a
        // tap on RollGift goes through.
        roll.gameObject.With<UIButton>();
        roll.freeLookCamera = menu.freeLookCam.gameObject;
        roll.parentGameObj = menu.panelOpenCase;
        Fill(roll);
        string[] gifts = { "Coin100", "Coin300", "Coin1000", "Coin3000", "Fuel", "Zombie100", "Zombie300", "Zombie1000", "Zombie3000", "HeadStart", "HPBox", "Ammo", "X2" };
        roll.items = new GameObject[gifts.Length];
        for (int i = 0; i < gifts.Length; i++)
        {
            roll.items[i] = Obj(gifts[i], roll.transform);
            // Slots sit 210 apart starting from x = -200: -200, 10, 220, and so on up to 2320 for
            // the thirteenth.
            roll.items[i].transform.localPosition = new Vector3(-200f + 210f * i, 0f, 0f);
            // The sprite name and the label text both equal the prize name.
            Obj("Sprite", roll.items[i].transform).With<UISprite>().spriteName = gifts[i];
            Obj("Label", roll.items[i].transform).With<UILabel>().text = gifts[i];
        }
    }

    // A shop panel on an object named after its class, under the menu, calling into it.
    private static T Panel<T>(Menu menu, bool active) where T : BaseShopPanel, new()
    {
        T panel = Script<T>(menu.transform, active);
        panel.menu = menu;
        return panel;
    }
}
