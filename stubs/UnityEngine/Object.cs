// Stand-in for UnityEngine.Object (Unity's engine API): the null rules of destroyed objects,
// deferred Destroy, Instantiate with its remapping of references, and the Find calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Treats a destroyed object as null in ==, != and the bool conversion, and queues Destroy on
    /// FrameLoop. It clones a whole GameObject hierarchy, or a single object that is not a
    /// GameObject, by copying serialized fields through a map from each original to its copy, so
    /// references into the copied hierarchy land on the clone. The Find calls scan the live
    /// GameObjects and their components.
    /// </summary>
    public class Object
    {
        private static int nextId = 1;
        private readonly int instanceId = nextId++;
        internal bool isDestroyed;
        internal bool destroyPending;

        public virtual string name { get; set; } = "";

        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.isDestroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.isDestroyed;
            bool bNull = ReferenceEquals(b, null) || b.isDestroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;

        public override int GetHashCode() => instanceId;

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (!obj || obj.destroyPending) return;
            obj.destroyPending = t <= 0f;
            FrameLoop.ScheduleDestroy(obj, t);
        }

        internal virtual void DestroyNow()
        {
            isDestroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            // A child object marks its whole root here, whereas Unity warns that DontDestroyOnLoad
            // only works for root GameObjects and leaves a child as it is.
            go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Clone(original, null, false, position, rotation);

        private static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopySerializedFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>();
            GameObject clone = GameObject.CloneHierarchy(source, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopySerializedFields(pair.Key, pair.Value, map);
            }
            foreach (var pair in map)
            {
                if (pair.Key is Transform t)
                {
                    var ct = (Transform)pair.Value;
                    ct.CopyLocal(t);
                }
            }
            clone.name = source.name + "(Clone)";
            if (parent != null)
            {
                if (worldPositionStays)
                {
                    clone.transform.position = source.transform.position;
                    clone.transform.rotation = source.transform.rotation;
                    clone.transform.SetParent(parent, true);
                }
                else
                {
                    clone.transform.SetParent(parent, false);
                }
            }
            if (position.HasValue) clone.transform.position = position.Value;
            if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            clone.AttachToWorld();
            return original is GameObject ? clone : map[original];
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral) return false;
            if (f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(f)) yield return f;
                }
            }
        }

        internal static void CopySerializedFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(from.GetType()))
            {
                f.SetValue(to, CloneValue(f.GetValue(from), map, 0));
            }
        }

        private static object CloneValue(object value, Dictionary<Object, Object> map, int depth)
        {
            // Past eight levels of nesting, the clone shares the original's object instead of
            // getting its own copy, which Unity never does for plain serialized classes.
            if (value == null || depth > 8) return value;
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            Type type = value.GetType();
            // Structs are returned as they are, so Object references inside a struct still point
            // into the original hierarchy, whereas Unity remaps them to the clone.
            if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType) return value;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CloneValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in list) copy.Add(CloneValue(item, map, depth + 1));
                return copy;
            }
            if (value is Events.UnityEventBase ev) return ev.CloneForInstantiate();
            if (type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                var copy = Activator.CreateInstance(type, true);
                foreach (var f in SerializedFields(type)) f.SetValue(copy, CloneValue(f.GetValue(value), map, depth + 1));
                return copy;
            }
            // A class without [Serializable] or a parameterless constructor is shared by reference
            // with the clone, unlike Unity, which does not serialize such a field and leaves the
            // clone with its own initial value.
            return value;
        }

        /// <summary>Gives null serialized fields the empty value Unity's deserializer gives them.</summary>
        internal static void InitSerializedDefaults(object target, int depth = 0)
        {
            if (depth > 4) return;
            foreach (var f in SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) != null) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
                else if (!typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface && t.IsClass
                    && t.IsDefined(typeof(SerializableAttribute), false)
                    && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                {
                    object value = Activator.CreateInstance(t, true);
                    InitSerializedDefaults(value, depth + 1);
                    f.SetValue(target, value);
                }
            }
        }

        public static T FindAnyObjectByType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            var found = new List<T>();
            foreach (var go in GameObject.Live.ToArray())
            {
                if (!go || go.isPrefab || (!includeInactive && !go.activeInHierarchy)) continue;
                if (go is T g) found.Add(g);
                foreach (var c in go.components)
                {
                    if (c is T tc && c) found.Add(tc);
                }
            }
            return found.ToArray();
        }
    }
}
