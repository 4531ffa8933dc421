// Stand-in for the Unity engine: Object (Unity-null semantics, Destroy, Instantiate, queries) and attributes.
using System;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal string m_name = "";
        [NonSerialized] internal bool m_destroyed;

        public string name
        {
            get => this is Component c ? c.gameObject.m_name : m_name;
            set { if (this is Component c) c.gameObject.m_name = value; else m_name = value; }
        }

        static bool Dead(Object o) => (object)o == null || o.m_destroyed;
        public static implicit operator bool(Object o) => !Dead(o);
        public static bool operator ==(Object a, Object b)
        {
            bool da = Dead(a), db = Dead(b);
            return da || db ? da && db : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object x ? this == x : o == null && m_destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) => EngineHost.RequestDestroy(obj);
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Here a child object makes its whole root hierarchy survive scene loads; Unity
            // applies DontDestroyOnLoad only to root objects and logs a warning for others.
            if (go != null) go.transform.root.gameObject.m_keep = true;
        }

        public static T Instantiate<T>(T original) where T : Object => EngineHost.Clone(original, null, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => EngineHost.Clone(original, parent, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => EngineHost.Clone(original, null, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => EngineHost.Clone(original, parent, position, rotation);

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in EngineHost.SceneObjects())
            {
                if (go is T g) return g;
                foreach (Component c in go.m_components) if (c is T t && !c.m_destroyed) return t;
            }
            return null;
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}
