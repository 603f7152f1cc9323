// Stand-in for Unity's UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject and Collider:
// the object model the player loop drives (destroyed objects equal null, Instantiate copies serialized fields).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public string name
        {
            get => this is Component c && c.gameObject is not null ? c.gameObject.name : objectName;
            set { if (this is Component c && c.gameObject is not null) c.gameObject.name = value; else objectName = value; }
        }

        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();

        // As Unity's overloaded ==: a destroyed object equals null.
        public static bool operator ==(Object x, Object y) =>
            x is null ? y is null || y.destroyed : y is null ? x.destroyed : ReferenceEquals(x, y);
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object exists) => exists is not null && !exists.destroyed;

        // Destruction happens at the end of the frame, as in Unity.
        public static void Destroy(Object obj) => Engine.QueueDestroy(obj);

        /// <summary>
        /// This marks the GameObject whether or not it is a root. Unity keeps only root objects, or
        /// components on them, this way and logs a warning for the others.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            var g = target as GameObject ?? (target as Component)?.gameObject;
            if (g is not null) g.kept = true;
        }

        /// <summary>
        /// Only components are searched here, as in FindObjectOfType below. Asking for GameObject
        /// or ScriptableObject types finds nothing, unlike Unity, which can return those too.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.components.Where(c => c is T && c.gameObject.activeInHierarchy).Cast<T>().ToArray();
        public static Object FindObjectOfType(Type type) => Engine.components.FirstOrDefault(c => type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy);
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

        // A copy of the object with its children, components and their serialized fields; references into the copied
        // hierarchy point to the copies. The copy's Awake/OnEnable run once it is complete (if it is active).
        public static Object Instantiate(Object original)
        {
            var map = new Dictionary<Object, Object>();
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                Serialization.CopyFields(so, copy, map);
                copy.name = so.name + "(Clone)";
                Engine.Send(copy, "Awake");
                Engine.Send(copy, "OnEnable");
                return copy;
            }
            var src = original as GameObject ?? ((Component)original).gameObject;
            var root = CloneTree(src, null, map);
            foreach (var (o, c) in map)
                if (o is Transform t) ((Transform)c).CopyFrom(t, c == root.transform);
                else if (o is Component oc) Serialization.CopyFields(oc, c, map);
            Engine.ChangeActive(root, () => root.active = src.activeSelf);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(parent is null ? src.name + "(Clone)" : src.name);
            if (src.transform is RectTransform) g.AddComponent(typeof(RectTransform));
            g.active = parent is not null && src.activeSelf;
            g.transform.Reparent(parent);
            map[src] = g;
            map[src.transform] = g.transform;
            foreach (var c in src.components.Where(c => c is not Transform))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(n);
                map[c] = n;
            }
            foreach (var child in src.transform.children) CloneTree(child.gameObject, g.transform, map);
            return g;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new();
        internal bool kept, asset, active = true;

        public Transform transform { get; private set; }
        public bool activeSelf => active;
        public bool activeInHierarchy => !destroyed && !asset && active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            this.asset = asset;
            Attach(new Transform());
        }

        public void SetActive(bool value)
        {
            if (active != value) Engine.ChangeActive(this, () => active = value);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            Engine.components.Add(c);
            if (c is Transform t) transform = t;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        // Components named by [RequireComponent] come first; Awake/OnEnable run now if the object is active.
        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform)) return transform as RectTransform ?? ToRectTransform();
            foreach (var r in componentType.GetCustomAttributes<RequireComponent>(true))
                if (!components.Any(r.type.IsInstanceOfType)) AddComponent(r.type);
            var c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            if (activeInHierarchy) Engine.Activate(c);
            return c;
        }

        // A UI object's Transform is a RectTransform: it takes the Transform's place.
        RectTransform ToRectTransform()
        {
            var old = transform;
            var r = new RectTransform { gameObject = this };
            r.CopyFrom(old, false);
            r.parentT = old.parentT;
            if (old.parentT is not null) old.parentT.children[old.parentT.children.IndexOf(old)] = r;
            foreach (var ch in old.children) { ch.parentT = r; r.children.Add(ch); }
            components[components.IndexOf(old)] = r;
            Engine.components[Engine.components.IndexOf(old)] = r;
            old.destroyed = true;
            return (RectTransform)(transform = r);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        internal IEnumerable<GameObject> Hierarchy() => transform.children.SelectMany(c => c.gameObject.Hierarchy()).Prepend(this);
    }

    public class Component : Object
    {
        internal bool awoken;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (awoken && !destroyed && gameObject.activeInHierarchy) Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled => isEnabled && awoken && !destroyed && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => Inactive() ? null : Engine.StartCoroutine(routine, this);

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            if (Inactive()) return null;
            var m = Engine.Message(GetType(), methodName, 0) ?? Engine.Message(GetType(), methodName, 1);
            if (m is null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return Engine.StartCoroutine(routine, this, methodName);
        }

        public void StopCoroutine(string methodName) => Engine.StopCoroutines(c => ReferenceEquals(c.owner, this) && c.name == methodName);
        public void StopAllCoroutines() => Engine.StopCoroutines(c => ReferenceEquals(c.owner, this));

        bool Inactive()
        {
            if (gameObject.activeInHierarchy) return false;
            Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
            return true;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var o = (ScriptableObject)Activator.CreateInstance(type, true);
            o.name = "";
            Engine.Send(o, "Awake");
            Engine.Send(o, "OnEnable");
            return o;
        }
    }

    // A sphere of this radius around its object's position; the engine sends OnTriggerEnter when two start to overlap.
    public class Collider : Component
    {
        public float radius = 0.5f;
    }
}
