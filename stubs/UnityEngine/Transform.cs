// Stand-in for Unity's Transform (UnityEngine): the hierarchy (parent, children in sibling order)
// and local position, scale and euler angles. World values go through the parent chain without
// rotation: position = parent.position + localPosition scaled by the parent's scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal List<Transform> m_Children = new List<Transform>();
        private Vector3 m_LocalPosition = Vector3.zero;
        private Vector3 m_LocalScale = Vector3.one;
        private Vector3 m_LocalEulerAngles = Vector3.zero;

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalEulerAngles; }
            set { m_LocalEulerAngles = value; }
        }

        internal Vector3 lossyScale
        {
            get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.position + Vector3.Scale(m_Parent.lossyScale, m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : Divide(value - m_Parent.position, m_Parent.lossyScale); }
        }

        public Vector3 eulerAngles
        {
            get { return m_Parent == null ? m_LocalEulerAngles : m_Parent.eulerAngles + m_LocalEulerAngles; }
            set { m_LocalEulerAngles = m_Parent == null ? value : value - m_Parent.eulerAngles; }
        }

        private static Vector3 Divide(Vector3 v, Vector3 by)
        {
            return new Vector3(by.x == 0f ? 0f : v.x / by.x, by.y == 0f ? 0f : v.y / by.y, by.z == 0f ? 0f : v.z / by.z);
        }

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get { return m_Parent == null ? this : m_Parent.root; }
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Vector3 worldScale = lossyScale;
            Vector3 worldAngles = eulerAngles;

            if (m_Parent != null)
                m_Parent.m_Children.Remove(this);
            m_Parent = parent;
            if (parent != null)
                parent.m_Children.Add(this);

            if (worldPositionStays)
            {
                position = worldPosition;
                m_LocalScale = parent == null ? worldScale : Divide(worldScale, parent.lossyScale);
                eulerAngles = worldAngles;
            }

            Engine.RefreshActive(m_GameObject);
        }

        // A direct child of that name (inactive included), else a new blank child of that name.
        public Transform Find(string name)
        {
            for (int i = 0; i < m_Children.Count; i++)
            {
                // A name holding '/' is compared whole with the direct children's names, where
                // Unity walks it as a path: Find("A/B") finds or makes a child literally named
                // "A/B".
                if (m_Children[i].name == name)
                    return m_Children[i];
            }

            return NewChild(name);
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }

        // Adds blank children up to that index when missing.
        public Transform GetChild(int index)
        {
            // Unity throws for an index at or past the child count; here GetChild(2) on a
            // transform with no children adds three children named GameObject and returns the
            // last.
            while (m_Children.Count <= index)
                NewChild("GameObject");

            return m_Children[index];
        }

        private Transform NewChild(string name)
        {
            GameObject child = new GameObject(name, m_GameObject.m_IsAsset);
            child.m_Transform.SetParent(this, false);
            return child.m_Transform;
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            float flat = (float)Math.Sqrt(d.x * d.x + d.z * d.z);
            eulerAngles = new Vector3((float)(-Math.Atan2(d.y, flat) * 180.0 / Math.PI), (float)(Math.Atan2(d.x, d.z) * 180.0 / Math.PI), 0f);
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(m_Children).GetEnumerator();
        }
    }
}
