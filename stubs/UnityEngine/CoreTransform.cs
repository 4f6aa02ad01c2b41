// Stand-in for UnityEngine.Transform and RectTransform: a parent/child tree with local position, rotation and
// scale (TRS), world values computed through the parents.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }

        public Vector3 localEulerAngles
        {
            get => localRot.eulerAngles;
            set => localRot = Quaternion.Euler(value);
        }

        public Vector3 position
        {
            get => parentT == null ? localPos : parentT.TransformPoint(localPos);
            set => localPos = parentT == null ? value : parentT.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentT == null ? localRot : parentT.rotation * localRot;
            set => localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 lossyScale => parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl);

        public Transform parent
        {
            get => parentT;
            set => SetParent(value, true);
        }

        public Transform root
        {
            get
            {
                var t = this;
                while (t.parentT != null) t = t.parentT;
                return t;
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[index];
        }

        public int GetSiblingIndex()
        {
            if (parentT != null) return parentT.children.IndexOf(this);
            int i = 0;
            foreach (var go in Engine.objects)
            {
                if (ReferenceEquals(go.transform, this)) return i;
                if (go.transform.parentT == null) i++;
            }
            return 0;
        }

        // worldPositionStays keeps the world position, rotation and (lossy) scale.
        public void SetParent(Transform p, bool worldPositionStays)
        {
            // Nothing stops p from being this transform or one of its children, unlike Unity,
            // which refuses such a parent with an error.
            if (ReferenceEquals(p, parentT)) return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            Detach();
            parentT = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                localScale = p == null ? ws : Divide(ws, p.lossyScale);
            }
            Engine.RefreshTree(this);
        }

        internal void Detach()
        {
            parentT?.children.Remove(this);
            parentT = null;
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            var v = localPos + localRot * Vector3.Scale(localScl, p);
            return parentT == null ? v : parentT.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentT != null) p = parentT.InverseTransformPoint(p);
            return Divide(Quaternion.Inverse(localRot) * (p - localPos), localScl);
        }

        // A zero scale axis maps to 0 (Unity's safe inverse), e.g. z after localScale = a Vector2.
        static Vector3 Divide(Vector3 a, Vector3 s) => new Vector3(
            System.Math.Abs(s.x) < 1e-8f ? 0 : a.x / s.x,
            System.Math.Abs(s.y) < 1e-8f ? 0 : a.y / s.y,
            System.Math.Abs(s.z) < 1e-8f ? 0 : a.z / s.z);

        // Relative to the transform's own axes, as Unity's default Space.Self.
        public void Translate(Vector3 translation) => position += rotation * translation;

        public void Rotate(Vector3 eulers) => localRot = localRot * Quaternion.Euler(eulers);

        // Direct children (a copy, so the loop may reparent them).
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public sealed partial class RectTransform : Transform
    {
    }
}
