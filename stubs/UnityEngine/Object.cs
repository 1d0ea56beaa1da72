// Stand-in for the Unity engine (not Unity's code): objects, game objects, components, scripts and the
// transform hierarchy, with the Unity 4 members the game's scripts call. Messages are sent by Player.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            if (!a || !b) return !a && !b;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        /// <summary>
        /// Equals is plain reference equality, so a destroyed object does not Equals null in this
        /// stub, unlike Unity, where Equals treats a destroyed object as null just as == does.
        /// </summary>
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        // Takes effect at the end of the frame.
        public static void Destroy(Object o)
        {
            if (o) Player.destroyQueue.Add(o);
        }

        public static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o as GameObject ?? (o as Component).gameObject;
            go.transform.root.gameObject.kept = true;
        }

        // Clones a game object with its children and scripts; references inside the copied tree point at the copies.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            bool wasLoading = Player.loading;
            Player.loading = true;
            GameObject copy = Clone(source, map);
            Player.loading = wasLoading;
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Value is Component && !(pair.Value is Transform)) Remap(pair.Value, map);
            }
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (!wasLoading) Player.AwakeNew(copy);
            return original is GameObject ? copy : map[original];
        }

        private static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                // The clone copies every field, including private and unserialized ones, and
                // shares lists and other reference fields with the original. Remap later redirects
                // only Object fields and Object[] arrays. Unity copies only serialized fields,
                // leaves the rest as a new instance has them, and copies serialized lists too.
                var clone = (Component)c.MemberwiseClone();
                clone.Attach(copy);
                map[c] = clone;
            }
            foreach (Transform child in source.transform.children.ToArray())
            {
                Clone(child.gameObject, map).transform.parentTransform(copy.transform);
            }
            return copy;
        }

        private static void Remap(Object clone, Dictionary<Object, Object> map)
        {
            for (Type t = clone.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(clone);
                    Object target;
                    if (value is Object o && map.TryGetValue(o, out target))
                    {
                        f.SetValue(clone, target);
                    }
                    else if (value is Object[] array)
                    {
                        var copy = (Object[])array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                        {
                            if (!ReferenceEquals(copy[i], null) && map.TryGetValue(copy[i], out target)) copy[i] = target;
                        }
                        f.SetValue(clone, copy);
                    }
                }
            }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool kept;

        public string tag = "Untagged";
        public int layer;

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.Attach(this);
            Player.objects.Add(this);
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Player.ActiveChanged(this, !was);
        }

        public bool CompareTag(string t) { return tag == t; }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
            {
                if (c is T found && !c.destroyed) return found;
            }
            return null;
        }

        // Self first, then the children depth first; only active objects count.
        public T GetComponentInChildren<T>() where T : class
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : class
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> found) where T : class
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.components)
            {
                if (c is T t && !c.destroyed) found.Add(t);
            }
            foreach (Transform child in go.transform.children) Collect(child.gameObject, includeInactive, found);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            c.Attach(this);
            var script = c as MonoBehaviour;
            if (script != null && !Player.loading && activeInHierarchy) Player.Awaken(script);
            return c;
        }

        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
    }

    public class Component : Object
    {
        private GameObject owner;

        internal void Attach(GameObject go)
        {
            owner = go;
            destroyed = false;
            go.components.Add(this);
            var script = this as MonoBehaviour;
            if (script != null)
            {
                script.awoken = script.started = false;
                Player.scripts.Add(script);
            }
        }

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public bool CompareTag(string t) { return owner.CompareTag(t); }
        public T GetComponent<T>() where T : class { return owner.GetComponent<T>(); }
        public T GetComponentInChildren<T>() where T : class { return owner.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : class { return owner.GetComponentsInChildren<T>(includeInactive); }
        public Rigidbody rigidbody { get { return owner.rigidbody; } }
        public Camera camera { get { return owner.camera; } }
        public Animation animation { get { return owner.animation; } }
        public Renderer renderer { get { return owner.renderer; } }
        public ParticleEmitter particleEmitter { get { return owner.particleEmitter; } }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        // Turning a script on or off calls its OnEnable / OnDisable while its object is active.
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                var script = this as MonoBehaviour;
                if (script != null && script.awoken && gameObject.activeInHierarchy && !Player.loading)
                {
                    Player.Send(script, value ? "OnEnable" : "OnDisable");
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Player.StartCoroutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName)
        {
            return Player.StartCoroutine(this, (IEnumerator)Player.Send(this, methodName), methodName);
        }

        public void StopCoroutine(IEnumerator routine) { Player.routines.RemoveAll(c => c.routine == routine); }
        public void StopCoroutine(string methodName) { Player.routines.RemoveAll(c => c.owner == this && c.method == methodName); }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;
        internal object wait;
        internal float resumeAt;
        internal int startFrame;
        internal bool done;
    }

    public class Transform : Component
    {
        private Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
            set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        // Reparenting keeps the world position and rotation, as in Unity 4.
        public Transform parent
        {
            get { return parentT; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                parentTransform(value);
                position = p;
                rotation = r;
            }
        }

        internal void parentTransform(Transform value)
        {
            if (parentT != null) parentT.children.Remove(this);
            parentT = value;
            if (value != null) value.children.Add(this);
        }

        public Transform root { get { return parentT == null ? this : parentT.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        // Finds a child by name or by path ("CarBody/Armor"), inactive ones included.
        public Transform FindChild(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentT == null ? local : parentT.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(localRotation) * ((parentT == null ? p : parentT.InverseTransformPoint(p)) - localPosition);
            return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
        }

        public void Translate(Vector3 translation) { position += rotation * translation; }
        public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }
        public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - position;
            if (direction.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(direction, Vector3.up);
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}
