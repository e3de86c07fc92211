// Stand-in for Unity's object model: GameObject, Component, Transform, MonoBehaviour and
// Object.Instantiate, which copies a hierarchy as Unity does (serialized fields and arrays are
// copied, references inside the copied hierarchy point at the copies, Awake is called).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Each GameObject is listed with Engine when it is constructed, and each MonoBehaviour when it
    /// is attached, so the frame step and Find can reach them. Instantiate works in two passes. The
    /// first builds the copied tree and maps each original object, transform and component to its
    /// copy. The second copies serialized fields through that map, and only then wakes the new
    /// behaviours.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public class Object
    {
        string objName = string.Empty;

        public virtual string name { get { return objName; } set { objName = value; } }

        public static Object Instantiate(Object original) { return Clone(original, null); }

        /// <summary>The copy stands at position and rotation before its Awake runs, as in Unity.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Clone(original, t => { t.position = position; t.rotation = rotation; });
        }

        static Object Clone(Object original, Action<Transform> place)
        {
            if (original is null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                var asset = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, asset, original.GetType(), new Dictionary<object, object>());
                asset.name = original.name + "(Clone)";
                return asset;
            }
            var map = new Dictionary<object, object>();
            GameObject copy = CloneTree(src, null, map);
            copy.name = src.name + "(Clone)";
            place?.Invoke(copy.transform);
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform))
                    CopyFields(c, pair.Value, c.GetType(), map);
            foreach (MonoBehaviour b in copy.GetComponentsInChildren<MonoBehaviour>())
                Engine.Awake(b);
            return original is GameObject ? copy : (Object)map[original];
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name) { layer = src.layer };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.SetParent(parent, false);
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components)
                if (!(c is Transform))
                    map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (Transform child in src.transform.children)
                CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized) return false;
            return f.IsPublic || f.GetCustomAttribute<SerializeField>() != null;
        }

        static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f) && Serializable(f.FieldType))
                        f.SetValue(dst, Copy(f.GetValue(src), f.FieldType, map));
        }

        /// <summary>Whether Unity's serializer keeps a field of this type (others keep the value
        /// the new object was constructed with).</summary>
        static bool Serializable(Type t)
        {
            // A jagged array or a list of lists passes this check whenever its innermost element
            // type does, so it is copied here, while Unity's serializer keeps neither.
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || t.GetCustomAttribute<SerializableAttribute>() != null && !t.IsGenericType;
        }

        /// <summary>A serialized copy: references into the copied hierarchy point at the copies, other
        /// objects are shared, and null strings, arrays and lists come back empty, as Unity's
        /// serializer has no null for them.</summary>
        static object Copy(object value, Type type, Dictionary<object, object> map)
        {
            if (value == null)
            {
                if (type == typeof(string)) return string.Empty;
                if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
                // A null field whose type is a [Serializable] class stays null in this stub,
                // whereas Unity's serializer fills such a field with a new instance.
                if (!type.IsGenericType) return null;
                value = Activator.CreateInstance(type);
            }
            if (map.TryGetValue(value, out object mapped)) return mapped;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || value is Object) return value;
            if (value is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Copy(a.GetValue(i), t.GetElementType(), map), i);
                return copy;
            }
            if (value is IList list)
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object o in list) copy.Add(Copy(o, t.GetGenericArguments()[0], map));
                return copy;
            }
            object obj = t.IsValueType ? value : Activator.CreateInstance(t, true);
            CopyFields(value, obj, t, map);
            return obj;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public int layer;
        public Transform transform { get; }
        /// <summary>Set by Resources.Register: an asset is not in the scene.</summary>
        internal bool asset;

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
            Engine.objects.Add(this);
        }

        /// <summary>In the scene: neither it nor any parent is an asset.</summary>
        public bool activeInHierarchy
        {
            get { return !asset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>The first active object in the scene with this name.</summary>
        public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b) Engine.Register(b);
            return c;
        }

        public Component AddComponent(Type type)
        {
            Component c = Attach((Component)Activator.CreateInstance(type, true));
            if (c is MonoBehaviour b) Engine.Awake(b);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }

        /// <summary>This object and its descendants, depth first, as Unity lists them.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(transform, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, List<T> found)
        {
            found.AddRange(t.gameObject.components.OfType<T>());
            foreach (Transform child in t.children) Collect(child, found);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(string type) { return gameObject.GetComponent(type); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field, so changing it calls no OnEnable or OnDisable, unlike Unity's
        /// enabled property.
        /// </summary>
        public bool enabled = true;
    }

    public sealed class Coroutine
    {
        internal readonly IEnumerator routine;
        internal readonly MonoBehaviour owner;
        internal int frame;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>Runs the routine to its first yield now; the host's frame step resumes it.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.Start(this, routine); }
    }

    public sealed class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 s = newParent == null ? Vector3.one : newParent.lossyScale;
                localScale = new Vector3(scale.x / s.x, scale.y / s.y, scale.z / s.z);
            }
        }

        public Vector3 lossyScale
        {
            get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        /// <summary>A point in this object's space to world space: scale, rotate and move by each
        /// transform up the chain.</summary>
        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentTransform == null ? v : parentTransform.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = parentTransform == null ? p : parentTransform.InverseTransformPoint(p);
            v = Quaternion.Inverse(localRotation) * (v - localPosition);
            return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
        }

        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }

        /// <summary>Moves along the object's own axes, as Unity's default Space.Self does.</summary>
        public void Translate(Vector3 translation) { position = position + rotation * translation; }
    }
}
