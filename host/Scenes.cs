// The levels, built in code in place of Unity's scene files: objects, scripts and the references between them.
// Art and sound are blank placeholders.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class Scenes
{
    public static bool Build(string level)
    {
        switch (level)
        {
            case "Shop":
                Shop();
                return true;
            case "Inventory":
                Inventory();
                return true;
            case "ScenePlay":
            case "ScenePlay1":
            case "ScenePlay2":
                Play();
                return true;
            case "Payment":
                Payment();
                return true;
            case "FreeCoin":
                FreeCoin();
                return true;
        }
        return false;
    }

    public static bool IsPanel(string name)
    {
        string n = name.ToLowerInvariant();
        return n.Contains("panel") || n.Contains("gui") || n.Contains("dialog");
    }

    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        go.SetActive(active);
        return go;
    }

    // A script on an object named after its class, its unset fields filled.
    public static T Script<T>(Transform parent = null, bool active = true) where T : MonoBehaviour, new()
    {
        return Fill(Obj(typeof(T).Name, parent, active).AddComponent<T>());
    }

    public static T With<T>(this GameObject go) where T : Component, new()
    {
        return go.AddComponent<T>();
    }

    // Gives each unset field of an engine or UI type a placeholder: a child object named after the field
    // holding that component, or a blank asset. The game's own scripts and arrays are wired by the scene; fields
    // hidden from the inspector are left to the scripts.
    public static T Fill<T>(T script) where T : Component
    {
        for (Type t = script.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.GetCustomAttribute<HideInInspector>() != null || f.GetValue(script) != null) continue;
                Type type = f.FieldType;
                bool widget = type.Namespace == null && type.Name.StartsWith("UI") && !type.IsAbstract;
                if (type == typeof(GameObject)) f.SetValue(script, Obj(f.Name, script.transform));
                else if (type == typeof(Transform)) f.SetValue(script, Obj(f.Name, script.transform).transform);
                else if (typeof(Component).IsAssignableFrom(type) && (type.Namespace == "UnityEngine" || widget))
                    f.SetValue(script, Add(Obj(f.Name, script.transform), type));
                else if (typeof(Object).IsAssignableFrom(type) && type.Namespace == "UnityEngine")
                    f.SetValue(script, Activator.CreateInstance(type));
            }
        }
        return script;
    }

    public static Component Add(GameObject go, Type type)
    {
        return (Component)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(go, null);
    }

    public static T[] Many<T>(int count, Transform parent, string prefix, bool active = true) where T : Component, new()
    {
        return Enumerable.Range(0, count).Select(i => Obj(prefix + i, parent, active).With<T>()).ToArray();
    }

    public static GameObject[] Objects(int count, Transform parent, string prefix, bool active = false)
    {
        return Enumerable.Range(0, count).Select(i => Obj(prefix + i, parent, active)).ToArray();
    }

    // Moves the named children of one object under another.
    public static void Move(Component from, Transform to, params string[] names)
    {
        foreach (string n in names) from.transform.FindChild(n).parent = to;
    }
}
