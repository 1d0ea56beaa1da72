/*
 * Owns the two static data holders, settings and userProfile, that the whole program reads and
 * writes. It also forwards save, wipe and encryption calls to PlayerPrefs and to the security
 * helper.
 */
#region Unity utils

using UnityEngine;
#endregion

public class ProfileManager : MonoBehaviour {
    public static Settings settings;
    public static UserProfile userProfile;

    /// <summary>
    /// If either holder is missing, both are recreated, so repeated calls from several scenes keep
    /// the existing objects.
    /// </summary>
    public static void init()
    {
        if (settings == null || userProfile == null)
        {
            settings = new Settings();
            userProfile = new UserProfile();
            PlayerPrefs.Save();
        }
    }

    public static void saveAll()
    {
        PlayerPrefs.Save();
    }

    public static void deleteAll()
    {
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// These three methods pass their arguments straight through to
    /// com.dev.util.SecurityHelper.DataEncryption.
    /// </summary>
    public static void changeSecretKey(string password, int key)
    {
        com.dev.util.SecurityHelper.DataEncryption.changeSecretKey(password, key);
    }

    public static void createDelimiters(char[] seperator)
    {
        com.dev.util.SecurityHelper.DataEncryption.changeDelimiters(seperator);
    }

    public static void toggleEncryption(bool value)
    {
        com.dev.util.SecurityHelper.DataEncryption.toggleEncryption(value);
    }
}
