// Stand-in for the Unity engine: Transform hierarchy with world pose composed through parents, RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 m_localPosition, m_localScale = Vector3.one;
        internal Quaternion m_localRotation = Quaternion.identity;
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get => m_localPosition; set => m_localPosition = value; }
        public Quaternion localRotation { get => m_localRotation; set => m_localRotation = value; }
        public Vector3 localScale { get => m_localScale; set => m_localScale = value; }

        public Vector3 position
        {
            get => m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition);
            set => m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation;
            set => m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value;
        }

        public Vector3 lossyScale => m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale);

        /// <summary>
        /// Read-only here; in Unity eulerAngles can also be set, as can up, right and forward.
        /// </summary>
        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, p);
            return m_parent == null ? local : m_parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (m_parent != null) p = m_parent.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(m_localRotation) * (p - m_localPosition);
            return new Vector3(Div(v.x, m_localScale.x), Div(v.y, m_localScale.y), Div(v.z, m_localScale.z));
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public void Rotate(Vector3 eulers) => m_localRotation = m_localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);

        public Transform parent { get => m_parent; set => SetParent(value, true); }
        public Transform root => m_parent == null ? this : m_parent.root;

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_parent) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            m_parent?.m_children.Remove(this);
            m_parent = p;
            p?.m_children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                m_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            EngineHost.RefreshTree(gameObject);
        }

        public int childCount => m_children.Count;
        public Transform GetChild(int index) => m_children[index];
        public IEnumerator GetEnumerator() => m_children.ToArray().GetEnumerator();

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.m_children.Find(c => c.gameObject.m_name == part);
                if (t == null) return null;
            }
            return t;
        }
    }

    public sealed class RectTransform : Transform
    {
        internal RectTransform() { }
        /// <summary>
        /// Only stored; in Unity, setting offsetMax resizes and moves the rect, which nothing does
        /// here.
        /// </summary>
        public Vector2 offsetMax { get; set; }
    }
}
