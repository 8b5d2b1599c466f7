// Stand-in for UnityEngine's Transform and RectTransform: a pose in a parent chain (rotation and scale included).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;
        Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }

        public Vector3 position
        {
            get => parentT is null ? localPos : parentT.TransformPoint(localPos);
            set => localPos = parentT is null ? value : parentT.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentT is null ? localRot : parentT.rotation * localRot;
            set => localRot = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        public Vector3 lossyScale => parentT is null ? localScl : Vector3.Scale(parentT.lossyScale, localScl);

        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;

        public Transform parent { get => parentT; set => SetParent(value, true); }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Reparent(p, worldPositionStays);
            Engine.Refresh(go);
        }

        internal void Reparent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentT)) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (!worldPositionStays) return;
            position = pos;
            rotation = rot;
            localScl = p is null ? scale : Divide(scale, p.lossyScale);
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Always turns in local space here; Unity's Rotate also takes a Space argument for world
        /// space.
        /// </summary>
        public void Rotate(Vector3 eulers) => localRot = (localRot * Quaternion.Euler(eulers)).normalized;

        public void Rotate(Vector3 axis, float angle) => localRot = (localRot * Quaternion.AngleAxis(angle, axis)).normalized;

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = (q * rotation).normalized;
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            var v = localPos + localRot * Vector3.Scale(localScl, p);
            return parentT is null ? v : parentT.TransformPoint(v);
        }

        /// <summary>
        /// Internal here, so scripts can't call it, unlike Unity, where InverseTransformPoint is
        /// public.
        /// </summary>
        internal Vector3 InverseTransformPoint(Vector3 world)
        {
            var v = parentT is null ? world : parentT.InverseTransformPoint(world);
            return Divide(Quaternion.Inverse(localRot) * (v - localPos), localScl);
        }

        static Vector3 Divide(Vector3 a, Vector3 b) =>
            new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);

        // Gives this transform's pose, parent slot and children to t (AddComponent<RectTransform>).
        internal void HandOver(Transform t)
        {
            t.localPos = localPos;
            t.localRot = localRot;
            t.localScl = localScl;
            t.parentT = parentT;
            if (!(parentT is null)) parentT.children[parentT.children.IndexOf(this)] = t;
            foreach (var child in children) child.parentT = t;
            t.children.AddRange(children);
            children.Clear();
            parentT = null;
        }

        internal void CopyPose(Transform from)
        {
            localPos = from.localPos;
            localRot = from.localRot;
            localScl = from.localScl;
        }
    }

    public sealed class RectTransform : Transform
    {
        /// <summary>
        /// Plain local x and y here, with no anchors or pivot, unlike Unity, where it is measured
        /// from the anchor reference point.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}
