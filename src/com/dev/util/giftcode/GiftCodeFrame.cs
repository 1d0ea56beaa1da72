/*
 * Draws the gift-code dialog with Unity's immediate-mode GUI and handles its two buttons. The
 * constructor reads GiftCodeData.orientation to size the frame, so init should run first; before
 * that, orientation holds LANDSCAPE. draw paints the frame, then the input, then the buttons, so
 * later ones lie on top. Confirm sends the typed code to GiftCodeManager.Instance for checking;
 * cancel clears the input and sets GiftCodeManager.IsVisible to false.
 */
using UnityEngine;

namespace com.dev.util.giftcode
{
    public class GiftCodeFrame
    {
        private GiftCodeResourcesManager resources;
        private GiftCodeInputController inputController;
        private ImageButton confirm, cancel;
        private Rect frame;

        public GiftCodeInputController giftCodeInputController
        {
            get
            {
                return inputController;
            }
        }

        public GiftCodeFrame(GiftCodeResourcesManager resourcesManager)
        {
            resources = resourcesManager;
            inputController = new GiftCodeInputController(resources);
            //the keypad and the text box lie in the frame's top left corner
            if (GiftCodeData.orientation == GiftCodeData.SCREEN_ORIENTATION.LANDSCAPE)
                frame = new Rect(0, 0, 480, 320);
            else
                frame = new Rect(0, 0, 480, 480);
            // Both 64-pixel buttons sit at x 395 and fit inside either frame; cancel ends at y
            // 289, within even the 320-high landscape frame.
            confirm = new ImageButton(resources.confirm.normal, resources.confirm.pressed, new Rect(395, 150, 64, 64));
            confirm.onClick = confirmOnClick;
            cancel = new ImageButton(resources.cancel.normal, resources.cancel.pressed, new Rect(395, 225, 64, 64));
            cancel.onClick = cancelOnClick;
        }

        public void draw()
        {
            GUI.DrawTexture(frame, resources.giftCodeFrame);
            inputController.draw();
            confirm.draw();
            cancel.draw();
        }

        private void confirmOnClick()
        {
            GiftCodeManager.Instance.checkGiftCode(inputController.getGiftCode());
        }

        private void cancelOnClick()
        {
            inputController.clearAllInput();
            GiftCodeManager.IsVisible = false;
        }
    }
}
