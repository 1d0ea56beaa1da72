// The "Payment" level: the store with its coin, zombie and fuel panels, the four tab buttons and the gift-code
// GUI's textures; the "FreeCoin" level: 13 reward tiers, each a receive button with its view count, and the
// ad dialog.
using System.Linq;
using com.dev.util.giftcode;
using UnityEngine;

public static partial class Scenes
{
    private static void Payment()
    {
        PaymentMenu pay = Obj("PaymentMenu").With<PaymentMenu>();
        pay.soundManager = Script<SoundManager>();
        pay.resourcesManager = Script<GiftCodeResourcesManager>();
        GiftCodeResourcesManager res = pay.resourcesManager;
        res.confirm = Pressable();
        res.cancel = Pressable();
        res.backspace = Pressable();
        res.keypad = Enumerable.Range(0, 10).Select(i => Pressable()).ToArray();
        res.numberTexture = Enumerable.Range(0, 10).Select(i => new Texture2D()).ToArray();
        pay.gold = Obj("coinPanel", pay.transform);
        pay.zombie = Obj("zombiePanel", pay.transform);
        pay.fuel = Obj("fuelPanel", pay.transform);
        Fill(pay);
    }

    private static ButtonTexture Pressable()
    {
        return new ButtonTexture { normal = new Texture2D(), pressed = new Texture2D() };
    }

    private static void FreeCoin()
    {
        FreeCoinScene scene = Script<FreeCoinScene>();
        Move(scene, scene.dialog.transform, "message");
        scene.dialog.gameObject.SetActive(false);
        scene.receiveButton = Many<UIButton>(13, scene.transform, "receiveButton");
        scene.numberViewLabel = new UILabel[scene.receiveButton.Length];
        for (int i = 0; i < scene.receiveButton.Length; i++)
        {
            FreeCoinButton button = scene.receiveButton[i].gameObject.With<FreeCoinButton>();
            button.id = i;
            button.freeCoinScene = scene;
            scene.numberViewLabel[i] = Obj("numberViewLabel", button.transform).With<UILabel>();
        }
    }
}
