// Stand-in for the Unity engine: GameObject (activity, components, tags, scene queries, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_active = true, m_prefab, m_keep;

        /// <summary>
        /// Any string is accepted here with no check; Unity throws a UnityException when a tag not
        /// defined in the project is assigned.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; internal set; }

        public GameObject(string name)
        {
            m_name = name;
            transform = new Transform();
            Attach(transform);
            EngineHost.s_objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => m_active;
        internal bool ActiveChain => m_active && (transform.parent == null || transform.parent.gameObject.ActiveChain);
        internal bool IsPrefab => transform.root.gameObject.m_prefab;
        public bool activeInHierarchy => !m_destroyed && ActiveChain && !IsPrefab;

        public void SetActive(bool value)
        {
            if (m_active == value) return;
            m_active = value;
            EngineHost.RefreshTree(this);
        }

        internal void Attach(Component c)
        {
            c.m_gameObject = this;
            m_components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            if (c is UI.Graphic && !(transform is RectTransform)) UseRectTransform();
            Attach(c);
            if (c is MonoBehaviour mb)
            {
                EngineHost.s_behaviours.Add(mb);
                EngineHost.Refresh(mb);
            }
            return c;
        }

        internal void UseRectTransform()
        {
            Transform old = transform;
            var rt = new RectTransform();
            rt.m_gameObject = this;
            rt.m_localPosition = old.m_localPosition; rt.m_localRotation = old.m_localRotation; rt.m_localScale = old.m_localScale;
            rt.m_parent = old.m_parent;
            if (old.m_parent != null) old.m_parent.m_children[old.m_parent.m_children.IndexOf(old)] = rt;
            foreach (Transform ch in old.m_children) { ch.m_parent = rt; rt.m_children.Add(ch); }
            old.m_destroyed = true;
            m_components[m_components.IndexOf(old)] = rt;
            transform = rt;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components) if (c is T t && !c.m_destroyed) return t;
            return default;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in m_components) if (c is T t && !c.m_destroyed) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool inactive, List<T> list)
        {
            if (!inactive && !go.ActiveChain) return;
            foreach (Component c in go.m_components) if (c is T t && !c.m_destroyed) list.Add(t);
            foreach (Transform ch in go.transform.m_children) Collect(ch.gameObject, inactive, list);
        }

        public static GameObject Find(string name)
        {
            // Names are compared whole, so a string with slashes only matches an object named with
            // them, unlike Unity, which reads slashes as a hierarchy path.
            foreach (GameObject go in EngineHost.SceneObjects()) if (go.m_name == name) return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            // A tag that is not defined just gives an empty array here; Unity throws for it.
            foreach (GameObject go in EngineHost.SceneObjects()) if (go.tag == tag) list.Add(go);
            return list.ToArray();
        }

        internal void SendEngineMessage(string method, object arg)
        {
            foreach (Component c in m_components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_destroyed) EngineHost.Call(mb, method, arg);
        }
    }
}
