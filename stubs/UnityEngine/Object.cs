/*
 * Engine stand-in (not Unity): the object model. Destroyed objects compare equal to null,
 * Instantiate clones a whole hierarchy and points references inside it at the clone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public class Object
    {
        internal bool destroyed;
        public string name = "";

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static void Destroy(Object obj)
        {
            // Destruction takes effect at once here, and a destroyed component leaves its object's
            // list immediately, whereas Unity destroys objects after the current Update loop, so
            // there GetComponent still finds them until then.
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go) go.DestroyHierarchy();
            else if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            // A child object marks its whole root hierarchy as kept here, whereas Unity's
            // DontDestroyOnLoad only works on root objects and components on them.
            if (go != null) go.transform.Root.gameObject.keptOnLoad = true;
        }

        /// <summary>The first active component of the type in the scene, or null.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject g in Host.Objects)
                if (g.activeInHierarchy && !g.destroyed)
                    foreach (Component c in g.components)
                        if (c is T t) return t;
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Instantiate(original, (Transform t) => { t.position = position; t.rotation = rotation; });
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        private static Object Instantiate(Object original, Action<Transform> place)
        {
            GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = source.CloneHierarchy(null, map);
            foreach (var pair in map)
                if (pair.Value is Component c) CopyFields((Component)pair.Key, c, map);
            if (place != null) place(copy.transform);
            copy.Register();
            return map[original] as Object;
        }

        private static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            // Every instance field is copied, private ones without SerializeField included,
            // whereas Unity's Instantiate copies only serialized fields; fields declared on
            // Transform and MonoBehaviour are left out.
            for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.DeclaringType == typeof(Transform) || f.DeclaringType == typeof(MonoBehaviour)) continue;
                    object value = f.GetValue(from);
                    if (value != null && map.TryGetValue(value, out object mapped)) value = mapped;
                    else if (value is Array array && !(value is string) && array.Rank == 1)
                    {
                        Array clone = (Array)array.Clone();
                        for (int i = 0; i < clone.Length; i++)
                        {
                            object item = clone.GetValue(i);
                            if (item != null && map.TryGetValue(item, out object m)) clone.SetValue(m, i);
                        }
                        value = clone;
                    }
                    f.SetValue(to, value);
                }
            }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true, keptOnLoad, registered;
        private Transform transformValue;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            Type transformType = Array.Find(types, t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
            transformValue = (Transform)Activator.CreateInstance(transformType);
            transformValue.gameObject = this;
            components.Add(transformValue);
            foreach (Type t in types) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
            if (!Host.BuildingPrefab) Register();
        }

        public Transform transform { get { return transformValue; } }
        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy
        {
            get { return !destroyed && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        internal bool InScene { get { return registered && !destroyed; } }

        public void SetActive(bool value)
        {
            activeSelfValue = value;
            if (value && InScene && activeInHierarchy) Host.AwakeHierarchy(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (InScene) Host.Register(c);
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components) if (c is T t) return t;
            return null;
        }

        public Component GetComponent(string type)
        {
            return components.Find(c => c.GetType().Name == type);
        }

        public T[] GetComponents<T>() where T : class
        {
            var list = new List<T>();
            foreach (Component c in components) if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>() where T : class
        {
            var list = new List<T>();
            Collect(transform, list);
            return list.ToArray();
        }

        private static void Collect<T>(Transform t, List<T> list) where T : class
        {
            if (!t.gameObject.activeInHierarchy && t.gameObject.registered) return;
            list.AddRange(t.gameObject.GetComponents<T>());
            foreach (Transform child in t.children) Collect(child, list);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null in this stub, unlike Unity, which throws.
            return Host.Objects.Find(g => g.tag == tag && g.activeInHierarchy);
        }

        internal void Register()
        {
            registered = true;
            Host.Adopt(this);
            foreach (Component c in components.ToArray()) Host.Register(c);
            foreach (Transform child in transform.children.ToArray()) child.gameObject.Register();
        }

        internal void DestroyHierarchy()
        {
            foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyHierarchy();
            foreach (Component c in components) c.destroyed = true;
            destroyed = true;
            if (transform.parent != null) transform.parent.children.Remove(transform);
        }

        internal GameObject CloneHierarchy(Transform parent, Dictionary<object, object> map)
        {
            GameObject copy;
            using (Host.Prefabs()) copy = new GameObject(name, transform.GetType());
            copy.tag = tag;
            copy.layer = layer;
            copy.activeSelfValue = activeSelfValue;
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.CopyFrom(transform);
            if (parent != null) copy.transform.SetParent(parent);
            foreach (Component c in components)
            {
                if (c is Transform) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType());
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in transform.children) child.gameObject.CloneHierarchy(copy.transform, map);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal int order;
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() where T : class { return gameObject.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>() where T : class { return gameObject.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Host.FindMethod(GetType(), methodName);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
            return Host.StartCoroutine(this, (IEnumerator)m.Invoke(m.IsStatic ? null : this, args), methodName);
        }

        public void StopCoroutine(string methodName) { Host.StopCoroutines(this, methodName); }

        public static void print(object message) { Debug.Log(message); }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
