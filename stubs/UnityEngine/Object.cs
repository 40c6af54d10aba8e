// Stand-in for the Unity engine, which is not rebuilt: its objects, components and transforms,
// only as far as src/, example/ and tests call them. Transforms nest by position only.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int ids;
        internal readonly int id = ++ids;
        internal bool destroyed;
        public string name;

        static bool Alive(Object o) => (object)o != null && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => id;

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only a GameObject can be copied here, whereas Unity also accepts a component and
            // copies that component's object.
            var copy = (original as GameObject).Clone(null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy as T;
        }

        /// <summary>
        /// A component given here fails the cast, unlike Unity, which then removes just that
        /// component; objects are removed at the end of the frame, as in Unity.
        /// </summary>
        public static void Destroy(Object o) => Player.doomed.Add((GameObject)o);
        public static void DestroyImmediate(Object o) => ((GameObject)o).Kill();
        public static void DontDestroyOnLoad(Object o) => ((GameObject)o).persistent = true;
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(System.Type type) =>
            GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        public void StartCoroutine(IEnumerator routine) => Player.StartCoroutine(this, routine);
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true, persistent;
        public string tag = "Untagged";
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            all.Add(this);
        }

        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake and OnEnable wait for the next Frame here, while Unity calls them inside
            // AddComponent on an active object.
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);

        internal IEnumerable<MonoBehaviour> Awoken() =>
            Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.awoken).ToList();

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            if (!value) foreach (var b in Awoken()) Player.Send(b, "OnDisable");
            activeSelf = value;
            if (value) foreach (var b in Awoken()) Player.Send(b, "OnEnable");
        }

        internal void Kill()
        {
            if (destroyed) return;
            foreach (var b in Awoken()) Player.Send(b, "OnDisable");
            foreach (var g in Tree().ToList())
            {
                foreach (var b in g.components.OfType<MonoBehaviour>().Where(b => b.awoken)) Player.Send(b, "OnDestroy");
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
                all.Remove(g);
            }
            transform.parent = null;
        }

        internal GameObject Clone(Transform parent)
        {
            // The copy's root is always active here, unlike Unity, where a copy of an inactive
            // object stays inactive.
            var copy = new GameObject(name + (parent == null ? "(Clone)" : "")) { tag = tag, activeSelf = activeSelf || parent == null };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.rotation = transform.rotation;
            foreach (var c in components)
            {
                var clone = c.Copy();
                clone.gameObject = copy;
                if (clone is MonoBehaviour b) b.awoken = b.started = false;
                copy.components.Add(clone);
            }
            foreach (var child in transform.children.ToList()) child.gameObject.Clone(copy.transform);
            return copy;
        }
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent
        {
            get => parentTransform;
            set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Moves along world axes whatever Space is given, whereas Unity moves along the object's
        /// own axes for Space.Self.
        /// </summary>
        public void Translate(Vector3 translation, Space relativeTo) => position += translation;
        public void Rotate(float x, float y, float z) => rotation = rotation * Quaternion.Euler(x, y, z);

        public void LookAt(Transform target)
        {
            var d = target.position - position;
            rotation = Quaternion.Euler(-System.MathF.Atan2(d.y, System.MathF.Sqrt(d.x * d.x + d.z * d.z)) * Quaternion.degrees,
                System.MathF.Atan2(d.x, d.z) * Quaternion.degrees, 0);
        }
    }
}
