// Stand-in for the Unity engine (UnityEngine.Transform, Space): position, rotation and scale in a
// parent/child hierarchy. Local values are kept; world values are worked out through the parents.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Which coordinate space a rotation is applied in.
    /// </summary>
    public enum Space
    {
        World = 0,
        Self = 1
    }

    /// <summary>
    /// Position, rotation, scale and parent of a GameObject.
    /// </summary>
    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;
        private bool m_HasChanged = true;

        internal Transform()
        {
        }

        #region Hierarchy

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        /// <summary>
        /// Moves under the parent (null = the root). With worldPositionStays the world position, rotation
        /// and scale are kept, else the local ones.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == m_Parent)
            {
                return;
            }

            for (Transform t = parent; t != null; t = t.m_Parent)
            {
                if (t == this)
                {
                    Debug.LogError("Can't parent '" + name + "' to itself or one of its children");
                    return;
                }
            }

            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            bool wasActive = m_GameObject.activeInHierarchy;
            SetParentRaw(parent);
            if (worldPositionStays)
            {
                rotation = worldRotation;
                position = worldPosition;
                m_LocalScale = parent == null ? worldScale : Divide(worldScale, parent.lossyScale);
            }

            MarkChanged();
            if (wasActive != m_GameObject.activeInHierarchy)
            {
                Lifecycle.ActiveChanged(m_GameObject, !wasActive);
            }
        }

        /// <summary>Changes the parent link only: no transform values and no messages.</summary>
        internal void SetParentRaw(Transform parent)
        {
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }

            m_Parent = parent;
            if (parent != null)
            {
                parent.m_Children.Add(this);
            }
        }

        /// <summary>Puts the RectTransform in this transform's place, with its values and children.</summary>
        internal void ReplaceWith(RectTransform rect)
        {
            rect.m_LocalPosition = m_LocalPosition;
            rect.m_LocalRotation = m_LocalRotation;
            rect.m_LocalScale = m_LocalScale;
            rect.m_Parent = m_Parent;
            if (m_Parent != null)
            {
                m_Parent.m_Children[m_Parent.m_Children.IndexOf(this)] = rect;
            }

            foreach (Transform child in m_Children)
            {
                child.m_Parent = rect;
                rect.m_Children.Add(child);
            }

            m_Children.Clear();
            m_Parent = null;
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        public Transform GetChild(int index)
        {
            return m_Children[index];
        }

        /// <summary>A child by name; "a/b" goes down through children named a, then b.</summary>
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                current = current.m_Children.Find(c => c.name == part);
                if (current == null)
                {
                    return null;
                }
            }

            return current;
        }

        public int GetSiblingIndex()
        {
            // A root transform always reports 0 in this stub, unlike Unity, where a root object's
            // sibling index is its place among the scene's root objects.
            return m_Parent == null ? 0 : m_Parent.m_Children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            // On a root transform this stub does nothing, unlike Unity, which moves a root object
            // to the given place among the scene's root objects.
            if (m_Parent == null)
            {
                return;
            }

            List<Transform> siblings = m_Parent.m_Children;
            siblings.Remove(this);
            siblings.Insert(Mathf.Clamp(index, 0, siblings.Count), this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        #endregion

        #region Position, rotation, scale

        /// <summary>Set by every change of this transform or of a parent; the game clears it.</summary>
        public bool hasChanged
        {
            get { return m_HasChanged; }
            set { m_HasChanged = value; }
        }

        internal void MarkChanged()
        {
            m_HasChanged = true;
            foreach (Transform child in m_Children)
            {
                child.MarkChanged();
            }
        }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; MarkChanged(); }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; MarkChanged(); }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; MarkChanged(); }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        /// <summary>The world scale (the product of the local scales up the hierarchy).</summary>
        public Vector3 lossyScale
        {
            get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set { rotation = FromToRotation(Vector3.up, value); }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
            set { rotation = FromToRotation(Vector3.right, value); }
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale);
                return m_Parent == null ? local : m_Parent.localToWorldMatrix * local;
            }
        }

        #endregion

        #region Conversions and rotation

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 inParent = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, point);
            return m_Parent == null ? inParent : m_Parent.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 inParent = m_Parent == null ? point : m_Parent.InverseTransformPoint(point);
            return Divide(Quaternion.Inverse(m_LocalRotation) * (inParent - m_LocalPosition), m_LocalScale);
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position, Vector3.up);
        }

        public void LookAt(Transform target, Vector3 worldUp)
        {
            LookAt(target.position, worldUp);
        }

        public void LookAt(Vector3 worldPosition)
        {
            LookAt(worldPosition, Vector3.up);
        }

        /// <summary>Turns forward towards the point, with up as close to worldUp as it can be.</summary>
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 direction = worldPosition - position;
            if (direction.sqrMagnitude > 1e-10f)
            {
                rotation = Quaternion.LookRotation(direction, worldUp);
            }
        }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            Quaternion turn = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self)
            {
                localRotation = m_LocalRotation * turn;
            }
            else
            {
                rotation = turn * rotation;
            }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
        }

        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            if (relativeTo == Space.Self)
            {
                localRotation = m_LocalRotation * turn;
            }
            else
            {
                rotation = turn * rotation;
            }
        }

        private static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }

        /// <summary>The shortest rotation that turns from onto to.</summary>
        private static Quaternion FromToRotation(Vector3 from, Vector3 to)
        {
            Vector3 axis = Vector3.Cross(from, to);
            float angle = Mathf.Atan2(axis.magnitude, Vector3.Dot(from, to)) * Mathf.Rad2Deg;
            if (axis.sqrMagnitude < 1e-12f)
            {
                axis = Mathf.Abs(from.x) < 0.9f ? Vector3.Cross(from, Vector3.right) : Vector3.Cross(from, Vector3.up);
            }

            return Quaternion.AngleAxis(angle, axis.normalized);
        }

        #endregion
    }
}
