using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace com.dev.util
{
    // Keeps the game's numbers from plain view: in memory (SecuredInt) and in saved data.
    public static class SecurityHelper
    {
        // An int XOR-ed with a mask that changes on every write, so a memory scan misses it.
        public class SecuredInt
        {
            private int mask;
            private int masked;

            public SecuredInt()
            {
                Value = 0;
            }

            public int Value
            {
                get { return masked ^ mask; }
                set
                {
                    mask = RandomNumberGenerator.GetInt32(int.MinValue, int.MaxValue);
                    masked = value ^ mask;
                }
            }
        }

        // PlayerPrefs strings, when encrypted (the default) stored as base64(nonce, AES-GCM
        // ciphertext, tag) with the PlayerPrefs key authenticated; a value that does not decrypt
        // with the current secret key, or was copied from another key, loads as absent (null).
        public static class DataEncryption
        {
            public const string DEFAULT_PASSWORD = "car-zombies-profile";
            public const int DEFAULT_KEY = 4817;

            private static bool isEncrypted = true;
            private static char[] delimiters = { '|' };
            private static byte[] aesKey;

            static DataEncryption()
            {
                changeSecretKey(DEFAULT_PASSWORD, DEFAULT_KEY);
            }

            public static void changeSecretKey(string password, int key)
            {
                byte[] salt = Encoding.UTF8.GetBytes("profile:" + key.ToString(CultureInfo.InvariantCulture));
                aesKey = Rfc2898DeriveBytes.Pbkdf2(password, salt, 10000, HashAlgorithmName.SHA256, 32);
            }

            // Lists are joined with the first delimiter and split on any of them.
            public static void changeDelimiters(char[] separators)
            {
                delimiters = separators;
            }

            public static void toggleEncryption(bool on)
            {
                isEncrypted = on;
            }

            public static void save(string key, string value)
            {
                PlayerPrefs.SetString(key, isEncrypted ? encrypt(key, value) : value);
            }

            public static string load(string key)
            {
                if (!PlayerPrefs.HasKey(key))
                    return null;
                string text = PlayerPrefs.GetString(key);
                return isEncrypted ? decrypt(key, text) : text;
            }

            public static void saveList(string key, string[] items)
            {
                save(key, string.Join(delimiters[0].ToString(), items));
            }

            public static string[] loadList(string key)
            {
                string text = load(key);
                return text == null ? null : text.Split(delimiters);
            }

            private static string encrypt(string key, string value)
            {
                byte[] plain = Encoding.UTF8.GetBytes(value);
                byte[] data = new byte[12 + plain.Length + 16];
                RandomNumberGenerator.Fill(data.AsSpan(0, 12));
                using (AesGcm aes = new AesGcm(aesKey, 16))
                    aes.Encrypt(data.AsSpan(0, 12), plain, data.AsSpan(12, plain.Length), data.AsSpan(12 + plain.Length), Encoding.UTF8.GetBytes(key));
                return Convert.ToBase64String(data);
            }

            private static string decrypt(string key, string text)
            {
                try
                {
                    byte[] data = Convert.FromBase64String(text);
                    byte[] plain = new byte[data.Length - 28];
                    using (AesGcm aes = new AesGcm(aesKey, 16))
                        aes.Decrypt(data.AsSpan(0, 12), data.AsSpan(12, plain.Length), data.AsSpan(12 + plain.Length), plain, Encoding.UTF8.GetBytes(key));
                    return Encoding.UTF8.GetString(plain);
                }
                catch (Exception e) when (e is FormatException || e is OverflowException || e is CryptographicException)
                {
                    return null;
                }
            }
        }
    }
}
