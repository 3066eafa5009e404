// Stand-in for Unity's Transform and RectTransform (UnityEngine): hierarchy, local and world placement.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform m_parent;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        Vector3 m_local_position = Vector3.zero;
        Quaternion m_local_rotation = Quaternion.identity;
        Vector3 m_local_scale = Vector3.one;

        public Vector3 localPosition { get { return m_local_position; } set { m_local_position = value; } }
        public Quaternion localRotation { get { return m_local_rotation; } set { m_local_rotation = value; } }
        public Vector3 localScale { get { return m_local_scale; } set { m_local_scale = value; } }
        public Vector3 localEulerAngles { get { return m_local_rotation.eulerAngles; } set { m_local_rotation = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return m_parent == null ? m_local_position : m_parent.TransformPoint(m_local_position); }
            set { m_local_position = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return m_parent == null ? m_local_rotation : m_parent.rotation * m_local_rotation; }
            set { m_local_rotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        /// <summary>
        /// Scales are multiplied component by component and parent rotation is ignored, so under a
        /// rotated, non-uniformly scaled parent both this and TransformPoint differ from Unity,
        /// which works from the full transform matrix.
        /// </summary>
        public Vector3 lossyScale { get { return m_parent == null ? m_local_scale : Vector3.Scale(m_parent.lossyScale, m_local_scale); } }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
        }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.Self) m_local_rotation = m_local_rotation * Quaternion.Euler(eulers);
            else rotation = Quaternion.Euler(eulers) * rotation;
        }
        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self) { Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo); }
        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
        }
        public void Translate(float x, float y, float z, Space relativeTo = Space.Self) { Translate(new Vector3(x, y, z), relativeTo); }
        public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(dir, worldUp);
        }

        #region Hierarchy
        public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
        public Transform root { get { return m_parent == null ? this : m_parent.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_parent) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (m_parent != null) m_parent.children.Remove(this);
            m_parent = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                m_local_scale = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
            }
            Engine.RefreshTree(gameObject);
        }
        /// <summary>
        /// A transform without a parent always reports index 0, and SetSiblingIndex leaves it
        /// unchanged, unlike Unity, where root objects have their own order within the scene.
        /// </summary>
        public int GetSiblingIndex() { return m_parent == null ? 0 : m_parent.children.IndexOf(this); }
        public void SetSiblingIndex(int index)
        {
            if (m_parent == null) return;
            m_parent.children.Remove(this);
            m_parent.children.Insert(Mathf.Clamp(index, 0, m_parent.children.Count), this);
        }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in current.children)
                    if (c.gameObject.name == part) { next = c; break; }
                if (next == null) return null;
                current = next;
            }
            return current;
        }
        public Transform FindChild(string n) { return Find(n); }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
        #endregion

        internal void CopyPlacement(Transform from)
        {
            m_local_position = from.m_local_position;
            m_local_rotation = from.m_local_rotation;
            m_local_scale = from.m_local_scale;
        }
    }

    public sealed class RectTransform : Transform
    {
        Vector2 m_anchored_position;
        Vector2 m_size_delta = new Vector2(100, 100);
        Vector2 m_anchor_min = new Vector2(0.5f, 0.5f);
        Vector2 m_anchor_max = new Vector2(0.5f, 0.5f);
        Vector2 m_pivot = new Vector2(0.5f, 0.5f);

        /// <summary>
        /// These values are only stored: they neither move the transform nor resize anything,
        /// unlike Unity, where anchoredPosition places the pivot relative to the anchors and
        /// sizeDelta sets the rect's size.
        /// </summary>
        public Vector2 anchoredPosition { get { return m_anchored_position; } set { m_anchored_position = value; } }
        public Vector2 sizeDelta { get { return m_size_delta; } set { m_size_delta = value; } }
        public Vector2 anchorMin { get { return m_anchor_min; } set { m_anchor_min = value; } }
        public Vector2 anchorMax { get { return m_anchor_max; } set { m_anchor_max = value; } }
        public Vector2 pivot { get { return m_pivot; } set { m_pivot = value; } }
    }
}
