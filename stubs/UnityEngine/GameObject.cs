// Stand-in for UnityEngine.GameObject (Unity's engine API): components, activity in the
// hierarchy, and the Awake/OnEnable/OnDisable calls that activity drives.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> Live = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();
        private bool active = true;
        internal bool isPrefab;
        internal bool dontDestroyOnLoad;
        internal Scene sceneOf;

        public GameObject(string name) : this(name, true) { }

        private GameObject(string name, bool attach)
        {
            this.name = name;
            // Every object here gets a RectTransform as its first component, where Unity gives a
            // plain Transform to objects that are not UI.
            var rt = new RectTransform();
            rt.gameObject = this;
            components.Add(rt);
            sceneOf = SceneManager.GetActiveScene();
            if (attach) Live.Add(this);
        }

        internal static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name, false);
            clone.active = source.active;
            clone.tag = source.tag;
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (var c in source.components)
            {
                if (c is Transform || !c) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = clone;
                if (c is Behaviour b) ((Behaviour)copy).enabledFlag = b.enabledFlag;
                clone.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children.ToArray())
            {
                if (!child) continue;
                var childClone = CloneHierarchy(child.gameObject, map);
                childClone.transform.SetParentRaw(clone.transform);
            }
            return clone;
        }

        internal void AttachToWorld()
        {
            foreach (var go in SelfAndDescendants())
            {
                if (!Live.Contains(go)) Live.Add(go);
                go.sceneOf = SceneManager.GetActiveScene();
                foreach (var c in go.components) c.OnAttached();
            }
            if (activeInHierarchy) Activate();
        }

        internal IEnumerable<GameObject> SelfAndDescendants()
        {
            yield return this;
            foreach (var child in transform.children.ToArray())
            {
                foreach (var go in child.gameObject.SelfAndDescendants()) yield return go;
            }
        }

        public Transform transform => (Transform)components[0];

        public GameObject gameObject => this;

        public string tag { get; set; } = "Untagged";

        public Scene scene => transform.root.gameObject.dontDestroyOnLoad ? SceneManager.DontDestroyScene : transform.root.gameObject.sceneOf;

        public bool CompareTag(string t) => tag == t;

        public bool activeSelf => active;

        public bool activeInHierarchy => !isPrefab && !isDestroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // A destroyed object ignores SetActive here, where Unity throws a
            // MissingReferenceException on access to a destroyed object.
            if (active == value || isDestroyed) return;
            bool was = activeInHierarchy;
            if (!value && was) Deactivate();
            active = value;
            if (value && activeInHierarchy) Activate();
        }

        internal void Activate()
        {
            foreach (var c in components.ToArray())
            {
                if (c is MonoBehaviour mb && c && c.gameObject == this && activeInHierarchy) mb.OnObjectActivated();
            }
            foreach (var child in transform.children.ToArray())
            {
                if (child && child.gameObject.activeSelf && activeInHierarchy) child.gameObject.Activate();
            }
        }

        internal void Deactivate()
        {
            foreach (var child in transform.children.ToArray())
            {
                if (child && child.gameObject.activeSelf) child.gameObject.Deactivate();
            }
            foreach (var c in components.ToArray())
            {
                if (c is MonoBehaviour mb && c) mb.OnObjectDeactivated();
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            // Asking for a Transform here returns the existing one, where Unity refuses to add a
            // second Transform and returns null.
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var t in req.types)
                {
                    if (GetComponent(t) == null) AddComponent(t);
                }
            }
            var c = (Component)Activator.CreateInstance(type, true);
            InitSerializedDefaults(c);
            c.gameObject = this;
            components.Add(c);
            if (Live.Contains(this)) c.OnAttached();
            if (c is MonoBehaviour mb && activeInHierarchy) mb.OnObjectActivated();
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type) => components.FirstOrDefault(c => c && type.IsInstanceOfType(c));

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>() => components.Where(c => c && c is T).Cast<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            foreach (var go in SelfAndDescendants())
            {
                if (!includeInactive && !go.activeInHierarchy && !isPrefab) continue;
                found.AddRange(go.GetComponents<T>());
            }
            return found.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            // Every ancestor is searched whether active or not, where Unity's GetComponentInParent
            // without includeInactive skips inactive objects.
            for (Transform t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        internal override void DestroyNow()
        {
            if (isDestroyed) return;
            if (activeInHierarchy) Deactivate();
            foreach (var child in transform.children.ToArray()) child.gameObject.DestroyNow();
            foreach (var c in components.ToArray())
            {
                if (c is MonoBehaviour mb) mb.CallDestroyed();
                c.isDestroyed = true;
            }
            isDestroyed = true;
            transform.SetParentRaw(null);
            Live.Remove(this);
        }
    }
}
