// Stand-in for UnityEngine.Transform: a hierarchy whose world position, rotation and scale are
// composed from the locals.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Transform : Component
    {
        Transform _parent;
        readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent => _parent;

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            // An index out of range throws the list's ArgumentOutOfRangeException, where Unity
            // throws a UnityException.
            return children[index];
        }

        internal List<Transform> Children => children;

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 forward => rotation * Vector3.forward;

        internal Vector3 TransformPoint(Vector3 point)
        {
            return position + rotation * Vector3.Scale(lossyScale, point);
        }

        internal Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 s = lossyScale;
            Vector3 p = Quaternion.Inverse(rotation) * (point - position);
            return new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
        }

        /// <summary>
        /// Keeps the world position, rotation and scale.
        /// </summary>
        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        internal void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            _parent?.children.Remove(this);
            _parent = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 p = parent == null ? Vector3.one : parent.lossyScale;
                localScale = new Vector3(scale.x / p.x, scale.y / p.y, scale.z / p.z);
            }
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position);
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d != Vector3.zero)
            {
                rotation = Quaternion.LookRotation(d);
            }
        }

        /// <summary>
        /// Turns about the object's own axes.
        /// </summary>
        public void Rotate(Vector3 eulers)
        {
            localRotation = localRotation * Quaternion.Euler(eulers);
        }

        /// <summary>
        /// Moves along the object's own axes.
        /// </summary>
        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }
    }
}
