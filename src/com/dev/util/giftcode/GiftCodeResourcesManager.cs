/*
 * Holds textures assigned in the Inspector for the gift code frame; keypad and numberTexture are
 * indexed by digit, so each needs ten entries.
 */
using UnityEngine;

namespace com.dev.util.giftcode
{
    public class GiftCodeResourcesManager : MonoBehaviour
    {
        public Texture2D giftCodeFrame;
        public ButtonTexture confirm;
        public ButtonTexture cancel;
        public ButtonTexture backspace;
        public ButtonTexture[] keypad;
        public Texture2D textbox;
        public Texture2D[] numberTexture;
    }
}
