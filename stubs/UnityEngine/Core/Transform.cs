// Stand-in for Unity's Transform and RectTransform: local position/rotation/scale in a parent hierarchy,
// world position and rotation computed through the parents.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent => parentT;

        // The world position and rotation stay, as in Unity.
        public void SetParent(Transform p)
        {
            if (ReferenceEquals(p, parentT)) return;
            var (pos, rot) = (position, rotation);
            Engine.ChangeActive(gameObject, () => Reparent(p));
            position = pos; rotation = rot;
        }

        internal void Reparent(Transform p)
        {
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
        }

        public Vector3 position
        {
            get => parentT is null ? localPosition : parentT.TransformPoint(localPosition);
            set => localPosition = parentT is null ? value : parentT.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentT is null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        internal Vector3 TransformPoint(Vector3 p)
        {
            var local = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentT is null ? local : parentT.TransformPoint(local);
        }

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            var v = Quaternion.Inverse(localRotation) * ((parentT is null ? p : parentT.InverseTransformPoint(p)) - localPosition);
            return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
        }

        // Instantiate: the root copy keeps the original's world placement, the others their local one.
        internal void CopyFrom(Transform t, bool world)
        {
            localPosition = world ? t.position : t.localPosition;
            localRotation = world ? t.rotation : t.localRotation;
            localScale = t.localScale;
        }
    }

    // Anchors are taken as centred, so the anchored position is the local position's x and y.
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}
