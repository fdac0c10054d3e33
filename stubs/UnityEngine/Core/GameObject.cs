// Stand-in for UnityEngine.GameObject (the Unity engine is not here): components, activation with Awake/OnEnable/
// OnDisable, tags and layers, Find, SendMessage (receivers found by reflection, with or without the argument).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> s_All = new List<GameObject>();
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal int m_Scene;
        string m_Tag = "Untagged";

        internal static IEnumerable<GameObject> AllLive { get { return s_All.Where(g => !g.m_Destroyed).ToList(); } }

        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_Scene = SceneManagement.SceneManager.s_ActiveHandle;
            m_Transform = new Transform();
            Attach(m_Transform);
            s_All.Add(this);
            foreach (var t in components) AddComponent(t);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return m_Transform; } }
        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which throws when the tag is not
        /// defined in the project.
        /// </summary>
        public string tag { get { return m_Tag; } set { m_Tag = value; } }
        /// <summary>
        /// Any int is kept as the layer here, whereas Unity rejects values outside 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || !m_ActiveSelf) return false;
                var p = m_Transform.m_Parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        internal void SetSceneRecursive(int handle)
        {
            m_Scene = handle;
            foreach (var c in m_Transform.m_Children) c.gameObject.SetSceneRecursive(handle);
        }

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
            if (c is Behaviour b) EngineLoop.s_Behaviours.Add(b);
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            var before = Subtree().Select(g => g.activeInHierarchy).ToList();
            m_ActiveSelf = value;
            var all = Subtree();
            for (int i = 0; i < all.Count; i++)
            {
                bool now = all[i].activeInHierarchy;
                if (now && !before[i]) all[i].OnBecameActive();
                else if (!now && before[i]) all[i].OnBecameInactive();
            }
        }
        public void SetActiveRecursively(bool state)
        {
            foreach (var g in Subtree()) g.SetActive(state);
        }

        internal List<GameObject> Subtree()
        {
            var list = new List<GameObject> { this };
            for (int i = 0; i < list.Count; i++)
                foreach (var c in list[i].m_Transform.m_Children) list.Add(c.gameObject);
            return list;
        }

        internal void OnBecameActive()
        {
            foreach (var c in m_Components.ToList())
                if (c is Behaviour b && !b.m_Destroyed)
                {
                    if (!b.m_Awoken) { b.m_Awoken = true; EngineLoop.Call(b, "Awake"); }
                    if (b.m_Enabled && activeInHierarchy) EngineLoop.Call(b, "OnEnable");
                }
        }
        internal void OnBecameInactive()
        {
            foreach (var c in m_Components.ToList())
                if (c is Behaviour b && b.m_Awoken && !b.m_Destroyed)
                {
                    if (b is MonoBehaviour mb) mb.StopAllCoroutines();
                    if (b.m_Enabled) EngineLoop.Call(b, "OnDisable");
                }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            var c = (Component)Activator.CreateInstance(componentType, true);
            InitSerializedFields(c);
            Attach(c);
            if (c is Behaviour b && activeInHierarchy)
            {
                b.m_Awoken = true;
                EngineLoop.Call(b, "Awake");
                if (b.m_Enabled && activeInHierarchy && !b.m_Destroyed) EngineLoop.Call(b, "OnEnable");
            }
            return c;
        }

        public Component GetComponent(Type type) { return m_Components.FirstOrDefault(c => !c.m_Destroyed && type.IsInstanceOfType(c)); }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(string type) { return m_Components.FirstOrDefault(c => !c.m_Destroyed && TypeNamed(c.GetType(), type)); }
        static bool TypeNamed(Type t, string name)
        {
            for (; t != null; t = t.BaseType) if (t.Name == name || t.FullName == name) return true;
            return false;
        }
        public Component[] GetComponents(Type type) { return m_Components.Where(c => !c.m_Destroyed && type.IsInstanceOfType(c)).ToArray(); }
        public T[] GetComponents<T>() { return m_Components.Where(c => !c.m_Destroyed && c is T).Cast<T>().ToArray(); }

        IEnumerable<GameObject> Below(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var c in m_Transform.m_Children.ToList())
                foreach (var g in c.gameObject.Below(includeInactive)) yield return g;
        }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public Component GetComponentInChildren(Type type) { return GetComponentsInChildren(type, false).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Below(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray(); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return Below(includeInactive).SelectMany(g => g.GetComponents(type)).ToArray(); }

        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.Contains("/"))
            {
                bool fromRoot = name.StartsWith("/");
                var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (var g in AllLive)
                {
                    if (g.name != parts[0] || !g.activeInHierarchy || (fromRoot && g.m_Transform.m_Parent != null)) continue;
                    var t = parts.Length > 1 ? g.m_Transform.Find(parts[1]) : g.m_Transform;
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return AllLive.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        /// <summary>
        /// An undefined tag gives null here, or the first active object carrying that string,
        /// unlike Unity, which throws for a tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { return AllLive.FirstOrDefault(g => g.m_Tag == tag && g.activeInHierarchy); }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool any = false;
            for (var t = m_Transform; t != null; t = t.m_Parent) any |= t.gameObject.Deliver(methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }

        // As Unity, an inactive object gets no messages.
        internal bool Deliver(string methodName, object value)
        {
            bool any = false;
            if (!activeInHierarchy) return false;
            foreach (var c in m_Components.ToList())
            {
                if (!(c is MonoBehaviour mb) || c.m_Destroyed) continue;
                var m = EngineLoop.FindMessage(c.GetType(), methodName, value);
                if (m == null) continue;
                any = true;
                var ps = m.GetParameters();
                EngineLoop.Invoke(mb, m, ps.Length == 0 ? null : new[] { value ?? DefaultOf(ps[0].ParameterType) });
            }
            return any;
        }
        // As Unity's serializer does, a script's serialized fields are never null: "" , empty arrays and lists,
        // new instances of [Serializable] classes.
        static void InitSerializedFields(Component c)
        {
            if (c.GetType().Assembly == typeof(Object).Assembly) return;
            for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsNotSerialized || f.IsInitOnly || f.GetValue(c) != null) continue;
                    var ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(c, "");
                    else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                    else if (ft.IsClass && ft.IsSerializable && !typeof(Object).IsAssignableFrom(ft) && !ft.IsAbstract && ft.GetConstructor(Type.EmptyTypes) != null && !typeof(Delegate).IsAssignableFrom(ft))
                        f.SetValue(c, Activator.CreateInstance(ft));
                }
        }
        static object DefaultOf(Type t) { return t.IsValueType ? Activator.CreateInstance(t) : null; }

        internal override void DestroyNow()
        {
            if (m_Destroyed) return;
            foreach (var child in m_Transform.m_Children.ToList()) child.gameObject.DestroyNow();
            bool wasActive = activeInHierarchy;
            foreach (var c in m_Components.ToList()) c.Teardown(wasActive);
            m_Transform.SetParentRaw(null);
            m_Destroyed = true;
            s_All.Remove(this);
        }

        internal static GameObject CloneHierarchy(GameObject source, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            var root = CopyShell(source, map, pairs);
            root.name = source.name + "(Clone)";
            foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
            var rt = root.m_Transform;
            if (parent != null) rt.SetParent(parent, worldSpace);
            if (position.HasValue) { rt.position = position.Value; rt.rotation = rotation.Value; }
            root.m_ActiveSelf = false;
            root.SetActive(source.m_ActiveSelf);
            return root;
        }

        static GameObject CopyShell(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(src.name) { m_Tag = src.m_Tag, layer = src.layer };
            map[src] = go;
            map[src.m_Transform] = go.m_Transform;
            go.m_Transform.CopyLocal(src.m_Transform);
            foreach (var c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var copy = (Component)RuntimeHelpers.GetUninitializedObject(c.GetType());
                var ctor = c.GetType().GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                ctor?.Invoke(copy, null);
                go.Attach(copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (var child in src.m_Transform.m_Children)
            {
                var cg = CopyShell(child.gameObject, map, pairs);
                cg.m_ActiveSelf = child.gameObject.m_ActiveSelf;
                cg.m_Transform.SetParentRaw(go.m_Transform);
            }
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            bool engine = src.GetType().Assembly == typeof(Object).Assembly;
            for (var t = src.GetType(); t != typeof(Behaviour) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Readonly fields and fields of types Unity cannot serialize, such as
                    // dictionaries, are copied over too, unlike Unity, whose Instantiate carries
                    // over only what its serializer handles and leaves the rest as the constructor
                    // set it.
                    if (!engine && !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    if (f.IsNotSerialized && !engine) continue;
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
            if (src is Behaviour sb) ((Behaviour)dst).m_Enabled = sb.m_Enabled;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var m) ? m : o;
            // An array of a primitive element type is returned as the same instance, so clone and
            // original share it, whereas in Unity the clone gets its own array.
            if (value is Array a && !a.GetType().GetElementType().IsPrimitive)
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is System.Collections.IList list && value.GetType().IsGenericType)
            {
                var copy = (System.Collections.IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // Any other value passes through unchanged, so an instance of a [Serializable] class
            // is shared by original and clone, unlike Unity, which gives the clone new instances
            // of serialized classes.
            return value;
        }
    }
}
