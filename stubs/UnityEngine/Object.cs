// Stand-in for the Unity engine (UnityEngine): the object model. Objects, game objects with their
// components, and the copy that Instantiate makes. A destroyed object compares equal to null.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Takes effect at the end of the frame; a game object goes with its children.</summary>
        public static void Destroy(Object o) => Engine.Destroy(o);

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();

        /// <summary>
        /// Copies the object's whole hierarchy with every component and field. References into the
        /// copied hierarchy point at the copies; the copy gets its messages once it is filled in.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var copies = new Dictionary<Object, Object>();
            GameObject root = Copy(source, null, copies);
            root.name = source.name + "(Clone)";
            root.transform.localPosition = source.transform.position;
            foreach (var pair in copies.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
                for (Type type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!field.IsDefined(typeof(NonSerializedAttribute)))
                            field.SetValue(pair.Value, CopyValue(field.GetValue(pair.Key), copies));
            Engine.Refresh(root);
            return (T)copies[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(source.name, source.activeSelf);
            copy.transform.SetParentLocal(parent);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.eulerAngles = source.transform.eulerAngles;
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            foreach (Component component in source.components.Skip(1))
                copies[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType(), true));
            foreach (Transform child in source.transform)
                Copy(child.gameObject, copy.transform, copies);
            return copy;
        }

        static object CopyValue(object value, Dictionary<Object, Object> copies)
        {
            if (value is Object o)
                return copies.TryGetValue(o, out Object copy) ? copy : o;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                // Arrays of any rank are cloned, but only one-dimensional Object arrays are
                // remapped; Unity does not serialize multi-dimensional arrays, so its copies do
                // not carry them over.
                if (array.Rank == 1 && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
                    for (int i = 0; i < array.Length; i++)
                        copy.SetValue(CopyValue(array.GetValue(i), copies), i);
                return copy;
            }
            // Any other reference, such as a List or an instance of a plain class, ends up shared
            // with the original, unlike Unity, which gives the copy its own serialized lists and
            // classes.
            return value;
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        bool active;

        public GameObject() : this("New Game Object", true) { }
        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool active)
        {
            this.name = name;
            this.active = active;
            Attach(new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>The whole subtree changes state before any Awake, OnEnable or OnDisable is sent.</summary>
        public void SetActive(bool value)
        {
            active = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = Attach(new T());
            Engine.Refresh(this);
            return component;
        }

        internal T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>This object's components, then its descendants', active objects only.</summary>
        public T[] GetComponentsInChildren<T>() => Engine.Subtree(this).Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        /// <summary>The first active object with that name.</summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        [NonSerialized] GameObject owner;

        public GameObject gameObject { get => owner; internal set => owner = value; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        bool enabledState = true;

        public bool enabled
        {
            get => enabledState;
            set { enabledState = value; Engine.Refresh(gameObject); }
        }
    }

    /// <summary>A script. Its messages (Awake, Start, Update, OnMouseDown…) are found by name.</summary>
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started, live;

        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);
        public void CancelInvoke() => Engine.CancelInvoke(this);

        internal void Send(string message)
        {
            MethodInfo method = Engine.Message(GetType(), message);
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}
