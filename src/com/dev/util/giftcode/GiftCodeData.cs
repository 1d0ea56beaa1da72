/*
 * Static settings for the gift-code screens: init stores the orientation and the game id as a
 * string, logDebug writes to Unity's log, and sha256 returns the SHA-256 of the text's UTF-8
 * bytes.
 */
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace com.dev.util.giftcode
{
    public class GiftCodeData
    {
        public enum SCREEN_ORIENTATION { LANDSCAPE, PORTRAIT }

        public static SCREEN_ORIENTATION orientation;
        public static string gameID;

        public static void init(SCREEN_ORIENTATION screenOrientation, int id)
        {
            orientation = screenOrientation;
            gameID = id.ToString();
        }

        public static void logDebug(string text)
        {
            Debug.Log(text);
        }

        public static string sha256(string text)
        {
            StringBuilder hex = new StringBuilder();
            foreach (byte b in SHA256.HashData(Encoding.UTF8.GetBytes(text)))
                hex.Append(b.ToString("x2"));
            return hex.ToString();
        }
    }
}
