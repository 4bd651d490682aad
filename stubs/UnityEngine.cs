// Stand-in for the Unity engine's object model (UnityEngine): objects, components, the hierarchy,
// the lifecycle messages in Unity's order and Instantiate. No renderer, physics or sound output.
// Host is not Unity's: it is what the engine does for a host program (run a frame, reset).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        string objectName;
        internal bool destroyed;

        public string name
        {
            get { return this is Component c ? c.gameObject.name : objectName; }
            set { if (this is Component c) c.gameObject.name = value; else objectName = value; }
        }

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (ReferenceEquals(a, null) && !Alive(b)) || (ReferenceEquals(b, null) && !Alive(a));
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !Alive(this);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => Host.Clone(original, null, false, null);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays = true) where T : Object => Host.Clone(original, parent, worldPositionStays, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Host.Clone(original, null, false, position);

        public static void Destroy(Object obj)
        {
            if (obj is Component c && !(obj is Transform))
                Host.DestroyComponent(c);
            else if (obj is GameObject go)
                Host.DestroyObject(go);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component).gameObject;
            go.transform.root.gameObject.persistent = true;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Host.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool persistent, prefab;
        bool active = true;
        public string tag = "Untagged";

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            Host.objects.Add(this);
            Attach(new RectTransform());
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal Component Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = (T)Attach(new T());
            if (!Host.building && !prefab && activeInHierarchy)
                Host.Enable(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy && !Host.building && !prefab)
                Host.Propagate(this, value);
        }

        public static GameObject Find(string name) => Host.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);

        /// <summary>Calls the named method, of any access, on every behaviour of this object; a string
        /// argument is converted to the method's parameter type.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo m = b.GetType().GetMethods(Host.flags).FirstOrDefault(x => x.Name == methodName
                    && x.GetParameters().Count(p => !p.IsOptional) <= (value == null ? 0 : 1) && x.GetParameters().Length >= (value == null ? 0 : 1));
                if (m == null)
                    continue;
                object[] args = m.GetParameters().Select((p, i) => i == 0 && value != null
                    ? (value is string s && p.ParameterType != typeof(string) ? Convert.ChangeType(s, p.ParameterType) : value)
                    : p.DefaultValue).ToArray();
                m.Invoke(b, args);
            }
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public T GetComponent<T>() => owner.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        internal bool awoken, started;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { owner = this, routine = routine };
            if (co.Step())
                Host.coroutines.Add(co);
            return co;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)GetType().GetMethod(methodName, Host.flags).Invoke(this, null));
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool Step() => routine.MoveNext();
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent => parentTransform;
        public Transform root => parentTransform == null ? this : parentTransform.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>World position: the parents' positions added up, without rotation or scale.</summary>
        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
                position = world;
        }
    }

    /// <summary>Every object carries one, so GetComponent&lt;RectTransform&gt;() always finds it.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    /// <summary>What the engine does around the scripts: the frame loop, lifecycle and cloning.</summary>
    public static class Host
    {
        internal const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool building;
        internal static string pendingScene;

        /// <summary>Starts a new process: every object and static is gone, PlayerPrefs are read from the file.</summary>
        public static void Reset(string playerPrefsFile = "PlayerPrefs.json")
        {
            objects.Clear();
            coroutines.Clear();
            pendingScene = null;
            building = false;
            SceneManagement.SceneManager.Reset();
            PlayerPrefs.Open(playerPrefsFile);
            Debug.isDebugBuild = false;
            Screen.dpi = 0f;
            Input.mousePosition = new Vector3();
            AppodealAds.Unity.Api.Appodeal.Reset();
        }

        /// <summary>Takes an object and its children out of the scene, as a prefab asset.</summary>
        public static GameObject Prefab(GameObject go)
        {
            foreach (GameObject g in Tree(go))
                g.prefab = true;
            return go;
        }

        /// <summary>Runs one frame: Start, FixedUpdate, Update, coroutines, then a requested scene load.</summary>
        public static void Frame()
        {
            foreach (Behaviour b in Live().Where(b => b.awoken && !b.started).ToList())
                if (IsLive(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            List<Behaviour> running = Live().Where(b => b.started).ToList();
            foreach (Behaviour b in running)
                if (IsLive(b))
                    Call(b, "FixedUpdate");
            foreach (Behaviour b in running)
                if (IsLive(b))
                    Call(b, "Update");
            foreach (Coroutine co in coroutines.ToList())
                if (!IsLive(co.owner) || !co.Step())
                    coroutines.Remove(co);
            if (pendingScene != null)
                SceneManagement.SceneManager.Load();
        }

        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.destroyed && !g.prefab);

        static IEnumerable<Behaviour> Live() => SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Behaviour>();

        static bool IsLive(Behaviour b) => !b.destroyed && b.gameObject.activeInHierarchy;

        internal static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
                foreach (GameObject g in Tree(child.gameObject))
                    yield return g;
        }

        internal static void Call(Component c, string method, params object[] args)
        {
            MethodInfo m = c.GetType().GetMethod(method, flags);
            if (m != null && m.GetParameters().Length == args.Length)
                m.Invoke(c, args);
        }

        internal static void Enable(Component c)
        {
            if (!(c is Behaviour b))
                return;
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (!b.destroyed && b.gameObject.activeInHierarchy)
                Call(b, "OnEnable");
        }

        /// <summary>Sends OnEnable (with Awake the first time) or OnDisable through the part of the
        /// hierarchy whose activeInHierarchy changed.</summary>
        internal static void Propagate(GameObject go, bool enable)
        {
            foreach (Component c in go.components.ToList())
            {
                if (enable)
                    Enable(c);
                else if (c is Behaviour b && b.awoken)
                    Call(b, "OnDisable");
            }
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf)
                    Propagate(child.gameObject, enable);
        }

        /// <summary>Awakes and enables the scene's objects built since the last call.</summary>
        internal static void AwakeScene()
        {
            building = false;
            foreach (GameObject g in SceneObjects().ToList())
                if (g.activeInHierarchy)
                    foreach (Component c in g.components.ToList())
                        if (c is Behaviour b && !b.awoken)
                            Enable(b);
        }

        internal static void DestroyObject(GameObject go)
        {
            if (go.destroyed)
                return;
            if (go.activeInHierarchy)
                Propagate(go, false);
            go.transform.SetParent(null);
            foreach (GameObject g in Tree(go).ToList())
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
        }

        internal static void DestroyComponent(Component c)
        {
            if (c is Behaviour b && b.awoken && c.gameObject.activeInHierarchy)
                Call(b, "OnDisable");
            c.gameObject.components.Remove(c);
            c.destroyed = true;
        }

        /// <summary>Copies an object's hierarchy with its components' serialized fields (public or
        /// [SerializeField]); references into the copied hierarchy are pointed at the copy.</summary>
        internal static T Clone<T>(T original, Transform parent, bool worldPositionStays, Vector3? position) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool wasBuilding = building;
            building = true;
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map.ToList())
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields(pair.Key, pair.Value, map);
            copy.transform.SetParent(parent, false);
            if (parent != null && worldPositionStays)
                copy.transform.position = source.transform.localPosition;
            if (position.HasValue)
                copy.transform.position = position.Value;
            building = wasBuilding;
            if (!building && copy.activeInHierarchy && !copy.prefab)
                Propagate(copy, true);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag };
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            var t = (RectTransform)copy.transform;
            var st = (RectTransform)source.transform;
            t.localPosition = st.localPosition;
            t.localScale = st.localScale;
            t.localRotation = st.localRotation;
            t.sizeDelta = st.sizeDelta;
            map[st] = t;
            foreach (Component c in source.components.Skip(1))
                map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (Transform child in st.children)
                CopyTree(child.gameObject, map).transform.SetParent(t, false);
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type type = from.GetType(); type != typeof(Component) && type != typeof(ValueType) && type != typeof(object); type = type.BaseType)
                foreach (FieldInfo f in type.GetFields(flags | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly)
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
                return value;
            if (value is Object o)
                return map.TryGetValue(o, out object mapped) ? mapped : o;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(CopyValue(item, map));
                return copy;
            }
            if (value.GetType().IsSerializable && value.GetType().Namespace == null)
            {
                object copy = Activator.CreateInstance(value.GetType(), true);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }
}
