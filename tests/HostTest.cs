using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game through the host as a user would, one new run per test on an empty saved profile.
/// </summary>
public abstract class HostTest
{
    private static readonly string prefsFile = Path.Combine(Path.GetTempPath(), "zombie-runner-tests-" + Environment.ProcessId + ".json");

    protected HostTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
        PlayerPrefs.DeleteAll();
        GameData.isHeadStartEnable = GameData.isDoubleReward = false;
        PaymentMenu.paymentType = PaymentMenu.PAYMENT_TYPE.COIN;
        NewRun();
    }

    protected static UserProfile Profile { get { return ProfileManager.userProfile; } }

    // The game quit and started again: what it saved is read back.
    protected static void NewRun()
    {
        PlayerPrefs.Save();
        ProfileManager.settings = null;
        ProfileManager.userProfile = null;
        Host.Boot();
    }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines) Host.Execute(line);
        Assert.Equal(0, Player.exceptions);
    }

    protected static GameObject Find(string name) { return Host.Find(name); }
    protected static bool Shown(string name) { return Host.Find(name) != null; }
    protected static string Text(string name) { return Host.Find(name).GetComponent<UILabel>().text; }
    protected static T Get<T>(string name) where T : Component { return Host.Find(name).GetComponent<T>(); }

    // Sets a saved value as a test's own call, then saves.
    protected static void Save(Action change)
    {
        change();
        ProfileManager.saveAll();
    }
}
