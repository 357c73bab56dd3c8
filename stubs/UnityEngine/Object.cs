// Stand-in for the Unity engine (not Unity itself): Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform, with only the members that the scripts and the host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object equals null and is false as a bool, as in Unity.
        static bool Dead(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        /// <summary>
        /// Gives the bare name, where Unity's ToString also appends the type in parentheses.
        /// </summary>
        public override string ToString() => name;

        // Copies a prefab whole: children, components and their fields, with references that lead
        // inside the original pointed at the copy; the copy joins the scene and wakes.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            // The cast means only a GameObject can be copied; Unity's Instantiate also accepts a
            // component or any other Object.
            GameObject copy = Copy((GameObject)original, null, map);
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform))
                    for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            f.SetValue(pair.Value, Remap(f.GetValue(from), map));
            Engine.roots.Add(copy);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (GameObject g in Engine.Tree(copy))
                foreach (Component c in g.comps.ToArray())
                    Engine.Send(c, "Awake");
            return copy;
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(source.name, false) { tag = source.tag };
            g.SetActive(source.activeSelf);
            map[source] = g;
            map[source.transform] = g.transform;
            g.transform.parentTransform = parent;
            if ((object)parent != null) parent.kids.Add(g.transform);
            g.transform.local = source.transform.local;
            g.transform.localRot = source.transform.localRot;
            foreach (Component c in source.comps)
                if (!(c is Transform)) map[c] = g.Add((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (Transform k in source.transform.kids) Copy(k.gameObject, g.transform, map);
            return g;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object copy)) return copy;
            if (!(value is Object[] array)) return value;
            var result = (Object[])Array.CreateInstance(array.GetType().GetElementType(), array.Length);
            for (int i = 0; i < array.Length; i++) result[i] = (Object)Remap(array[i], map);
            return result;
        }

        public static void Destroy(Object obj, float t) => Engine.Run(null, Engine.After(t, () => Engine.Kill(obj)));

        public static Object FindObjectOfType(Type type) =>
            Engine.Active().SelectMany(g => g.comps).FirstOrDefault(type.IsInstanceOfType);
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform = new Transform();
        internal readonly List<Component> comps = new List<Component>();
        bool active = true;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            Add(transform);
            if (inScene) Engine.roots.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parentTransform == null || transform.parentTransform.gameObject.activeInHierarchy);
        /// <summary>
        /// Only flips the flag, whereas Unity would also call OnEnable or OnDisable, and Awake on
        /// the first activation.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        internal Component Add(Component c)
        {
            c.gameObject = this;
            // The name is copied once, so renaming the GameObject later leaves the component's
            // name behind, unlike Unity, where it always follows the GameObject.
            c.name = name;
            comps.Add(c);
            Transform root = transform;
            while (root.parentTransform != null) root = root.parentTransform;
            if (Engine.roots.Contains(root.gameObject) && activeInHierarchy) Engine.Send(c, "Awake");
            return c;
        }

        public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => comps.OfType<T>().ToArray();

        public static GameObject Find(string name) => Engine.Active().FirstOrDefault(g => g.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponentInChildren<T>() => Engine.Tree(gameObject).SelectMany(g => g.comps).OfType<T>().FirstOrDefault();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: setting it calls no OnEnable or OnDisable, unlike Unity's property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
        public void StopAllCoroutines() => Engine.StopAll(this);
        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> kids = new List<Transform>();
        internal Vector3 local;
        internal Quaternion localRot = Quaternion.identity;

        public Vector3 position
        {
            get => parentTransform == null ? local : parentTransform.position + parentTransform.rotation * local;
            set => local = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRot : parentTransform.rotation * localRot;
            set => localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        // A new parent keeps the world position; an object without one is a root of the scene.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                if (parentTransform == null) Engine.roots.Remove(gameObject); else parentTransform.kids.Remove(this);
                parentTransform = value;
                if (parentTransform == null) Engine.roots.Add(gameObject); else parentTransform.kids.Add(this);
                position = p;
                rotation = r;
            }
        }

        public int childCount => kids.Count;
        public Transform GetChild(int index) => kids[index];

        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            if (d.magnitude > 0) rotation = Quaternion.LookRotation(d);
        }
    }
}
