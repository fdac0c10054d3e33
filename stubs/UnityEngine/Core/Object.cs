// Stand-in for UnityEngine.Object (the Unity engine is not here): instance ids, Unity's null semantics for
// destroyed objects, Instantiate (deep copy of a hierarchy), Destroy at the end of the frame, Find*.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        int m_InstanceID = ++s_NextId;
        string m_Name = "";
        internal bool m_Destroyed;
        internal float m_DestroyAt = -1f;

        public string name { get { return GetName(); } set { SetName(value); } }
        internal virtual string GetName() { return m_Name; }
        internal virtual void SetName(string value) { m_Name = value; }
        public int GetInstanceID() { return m_InstanceID; }
        public override int GetHashCode() { return m_InstanceID; }
        public override bool Equals(object other) { var o = other as Object; return (o != null || other == null) && this == o; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        internal virtual Object CloneObject(Dictionary<Object, Object> map)
        {
            // This is a shallow copy that keeps the name unchanged, whereas Unity's Instantiate
            // appends "(Clone)" to the name and gives serialized class fields their own copies.
            var copy = (Object)MemberwiseClone();
            copy.m_InstanceID = ++s_NextId;
            return copy;
        }

        public static Object Instantiate(Object original) { return Clone(original, null, false, null, null); }
        public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, false, null, null); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Clone(original, parent, instantiateInWorldSpace, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, true, position, rotation); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Clone(original, parent, true, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

        static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject ?? (original as Component)?.gameObject;
            if (go == null) return original.CloneObject(new Dictionary<Object, Object>());
            var copy = GameObject.CloneHierarchy(go, parent, worldSpace, position, rotation);
            if (original is GameObject) return copy;
            int index = go.m_Components.IndexOf((Component)original);
            return copy.m_Components[index];
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            obj.m_DestroyAt = Time.time + t;
            EngineLoop.s_PendingDestroy.Add(obj);
        }
        public static void DestroyObject(Object obj) { Destroy(obj); }
        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
        /// <summary>
        /// The flag is ignored and any object is destroyed at once, while Unity refuses to destroy
        /// an asset unless the flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj)) return;
            obj.DestroyNow();
        }
        internal virtual void DestroyNow() { m_Destroyed = true; }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.SetSceneRecursive(SceneManagement.SceneManager.s_DontDestroyHandle);
        }

        internal static IEnumerable<Object> LiveObjectsOf(Type type)
        {
            if (type == typeof(GameObject)) return GameObject.AllLive.Where(g => g.activeInHierarchy);
            return GameObject.AllLive.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.m_Components.Where(c => !c.m_Destroyed && type.IsInstanceOfType(c)));
        }
        public static Object FindObjectOfType(Type type) { return LiveObjectsOf(type).FirstOrDefault(); }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = LiveObjectsOf(type).ToList();
            var result = (Object[])Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) result[i] = found[i];
            return result;
        }
        public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
