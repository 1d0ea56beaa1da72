// The start: Unity's host part on the engine stand-in. It registers the scene loader, loads "Shop", then reads
// commands from standard input, one a line, and passes them to the scripts (see README.md).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Host
{
    /// <summary>
    /// Reads one command per line until input ends or Execute returns false, which happens on a
    /// quit command or a quit request from the game; preferences are then saved once.
    /// </summary>
    public static void Main()
    {
        Boot();
        string line;
        while ((line = Console.ReadLine()) != null && Execute(line)) { }
        // As Unity does when the player quits.
        PlayerPrefs.Save();
    }

    // A new run: the engine starts empty with the saved preferences, and the first scene is loaded.
    public static void Boot()
    {
        Player.Reset();
        // The loader is set before the first load, so "Shop" is built through Scenes.Build.
        Player.sceneLoader = Scenes.Build;
        Player.LoadLevel("Shop");
    }

    // Runs one command; false once the game should end.
    public static bool Execute(string line)
    {
        // Runs of spaces count as one; blank lines and lines starting with "#" are skipped as
        // comments.
        string[] a = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0 || a[0].StartsWith("#")) return true;
        switch (a[0])
        {
            case "frames":
                // Runs up to that many frames, stopping early once the game asks to quit.
                for (int i = int.Parse(a[1]); i > 0 && !Application.quitRequested; i--) Player.Frame();
                break;
            case "click":
                Input(() => Click(a[1], a.Length > 2 ? a[2] : null));
                break;
            case "slider":
                // Sets the slider's value at once, without running a frame.
                Find(a[1]).GetComponent<UISlider>().value = Number(a[2]);
                break;
            case "key":
                // Unlike slider, tilt and touch, the key and tap commands also run one frame.
                Player.ReleaseKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1]));
                Player.Frame();
                break;
            case "tilt":
                Player.SetTilt(Number(a[1]));
                break;
            case "touch":
                // "touch off" clears the touch; otherwise the two numbers are the touch position.
                Player.SetTouch(a[1] == "off" ? (Vector2?)null : new Vector2(Number(a[1]), Number(a[2])));
                break;
            case "tap":
                Player.Tap(new Vector2(Number(a[1]), Number(a[2])));
                Player.Frame();
                break;
            case "trigger":
                Input(() => Contact(a[1], a[2], "OnTriggerEnter"));
                break;
            case "leave":
                Input(() => Contact(a[1], a[2], "OnTriggerExit"));
                break;
            case "hit":
                Input(() => Contact(a[1], a[2], "OnCollisionEnter"));
                break;
            case "load":
                Player.LoadLevel(a[1]);
                break;
            case "show":
                Show();
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("Unknown command: " + a[0]);
                break;
        }
        // After any command, a quit request from the game ends the run.
        return !Application.quitRequested;
    }

    /// <summary>
    /// Uses the invariant culture, so "0.5" reads the same whatever the machine's locale.
    /// </summary>
    private static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>
    /// The action is queued and then one frame is run, so the action runs during that frame.
    /// </summary>
    private static void Input(Action action)
    {
        Player.Queue(action);
        Player.Frame();
    }

    // The first active object of that name, or of that path's end ("carsPanel/carName").
    public static GameObject Find(string name)
    {
        // The path is prefixed with "/", so a name only matches whole segments: for
        // Menu/shopPanel/carsPanel/carName, "carsPanel/carName" matches but "Name" does not. The
        // first match in Player.Objects order wins.
        GameObject go = Player.Objects.FirstOrDefault(o => o.activeInHierarchy && (o.name == name || ("/" + Path(o)).EndsWith("/" + name)));
        if (go == null) Console.WriteLine("No active object " + name);
        return go;
    }

    private static string Path(GameObject go)
    {
        Transform parent = go.transform.parent;
        // Builds the path from the root down, with names joined by "/".
        return parent == null ? go.name : Path(parent.gameObject) + "/" + go.name;
    }

    // A tap on a UI button: NGUI's OnClick message, or the handler wired to the button. A disabled button
    // takes no tap.
    private static void Click(string name, string method)
    {
        GameObject go = Find(name);
        if (go == null) return;
        UIButton button = go.GetComponent<UIButton>();
        if (button != null && !button.isEnabled)
        {
            Console.WriteLine(name + " is disabled");
            return;
        }
        if (method == null)
        {
            Player.SendMessage(go, "OnClick");
            return;
        }
        // Only scripts on the object itself count, and only if they have a public method of that
        // name taking no arguments, since GetMethod without binding flags finds only public
        // methods.
        MonoBehaviour script = go.GetComponentsInChildren<MonoBehaviour>()
            .FirstOrDefault(s => s.gameObject == go && s.GetType().GetMethod(method, Type.EmptyTypes) != null);
        if (script == null) Console.WriteLine("No method " + method + " on " + name);
        else Player.Send(script, method);
    }

    // The physics engine's message between two objects, to each side's scripts.
    private static void Contact(string first, string second, string message)
    {
        GameObject a = Find(first), b = Find(second);
        if (a == null || b == null) return;
        // Each side gets the other side's object: its Collider for trigger messages, or, for
        // OnCollisionEnter, a Collision holding that Collider, its rigidbody and one contact at
        // its position.
        Player.SendMessage(a, message, Other(b, message));
        Player.SendMessage(b, message, Other(a, message));
    }

    private static object Other(GameObject go, string message)
    {
        Collider collider = go.GetComponent<Collider>();
        if (message != "OnCollisionEnter") return collider;
        return new Collision { collider = collider, rigidbody = go.rigidbody, contacts = new[] { new ContactPoint { point = go.transform.position } } };
    }

    /// <summary>
    /// Prints the scene name, the text of every active label with its path, the immediate-mode
    /// labels, and the active panels and buttons by name. If a profile is loaded, it then prints
    /// each of the profile's ProfileData fields and the selected car, armor, gun and missile.
    /// </summary>
    public static void Show()
    {
        Console.WriteLine("scene " + Application.loadedLevelName);
        GameObject[] active = Player.Objects.Where(o => o.activeInHierarchy).ToArray();
        foreach (GameObject go in active)
        {
            UILabel label = go.GetComponent<UILabel>();
            if (label != null) Console.WriteLine("label " + Path(go) + ": " + label.text);
        }
        foreach (string text in Player.guiLabels) Console.WriteLine("gui " + text);
        Console.WriteLine("panels: " + string.Join(" ", active.Where(o => Scenes.IsPanel(o.name)).Select(o => o.name)));
        Console.WriteLine("buttons: " + string.Join(" ", active.Where(o => o.GetComponent<UIButton>() != null).Select(o => o.name)));
        if (ProfileManager.userProfile == null) return;
        Console.WriteLine("profile " + string.Join(" ", typeof(UserProfile).GetFields()
            .Where(f => f.FieldType.Name.EndsWith("ProfileData")).Select(f => f.Name + "=" + f.GetValue(ProfileManager.userProfile))));
        ShopData shop = ProfileManager.userProfile.shop;
        Console.WriteLine("selected car=" + shop.selectedCar + " armor=" + shop.selectedArmor + " gun=" + shop.selectedGun + " missile=" + shop.selectedMissile);
    }
}
