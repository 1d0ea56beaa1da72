/*
 * Draws a texture button with Unity's immediate-mode GUI. An empty GUI.Button takes the click, and
 * the pressed texture is drawn only in the call where it reports one, when onClick also runs if
 * set; otherwise the normal texture is drawn.
 */
using UnityEngine;

namespace com.dev.util.giftcode
{
    public class ImageButton
    {
        public delegate void ON_CLICK();
        public ON_CLICK onClick;

        private Texture2D normal, pressed;
        private Rect rect;

        public ImageButton(Texture2D normalTexture, Texture2D pressedTexture, Rect position)
        {
            normal = normalTexture;
            pressed = pressedTexture;
            rect = position;
        }

        public void draw()
        {
            if (GUI.Button(rect, string.Empty))
            {
                GUI.DrawTexture(rect, pressed);
                if (onClick != null)
                    onClick();
            }
            else
                GUI.DrawTexture(rect, normal);
        }
    }
}
