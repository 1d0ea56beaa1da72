/*
 * Normal and pressed textures of one image button, serializable so Unity can save them.
 */
using System;
using UnityEngine;

namespace com.dev.util.giftcode
{
    [Serializable]
    public class ButtonTexture
    {
        public Texture2D normal;
        public Texture2D pressed;
    }
}
