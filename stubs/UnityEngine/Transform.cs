// Stand-in for the Unity engine: Transform hierarchy (local/world position, rotation, scale; no renderer) and RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 lp, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }

        public Vector3 position
        {
            get => _parent == null ? lp : _parent.TransformPoint(lp);
            set => lp = _parent == null ? value : _parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => _parent == null ? lr : _parent.rotation * lr;
            set => lr = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }
        /// <summary>
        /// Multiplies local scales down the chain and ignores rotation; Unity reads lossyScale off
        /// the world matrix, so the two differ under a rotated parent with non-uniform scale.
        /// </summary>
        public Vector3 lossyScale => _parent == null ? ls : Vector3.Scale(_parent.lossyScale, ls);

        public Vector3 TransformPoint(Vector3 p)
        {
            var q = lp + lr * Vector3.Scale(ls, p);
            return _parent == null ? q : _parent.TransformPoint(q);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (_parent != null) p = _parent.InverseTransformPoint(p);
            var q = Quaternion.Inverse(lr) * (p - lp);
            return new Vector3(Div(q.x, ls.x), Div(q.y, ls.y), Div(q.z, ls.z));
        }
        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        public void Rotate(Vector3 eulers) => lr = lr * Quaternion.Euler(eulers);

        public Transform parent { get => _parent; set => SetParent(value, true); }

        // worldPositionStays keeps the world position, rotation and (as far as it goes) scale.
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            if (ReferenceEquals(p, _parent)) return;
            for (var a = p; a != null; a = a._parent) if (ReferenceEquals(a, this)) return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            Link(p);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                var ps = p == null ? Vector3.one : p.lossyScale;
                ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            if (p != null) EngineHost.SetScene(go, p.go.inScene);
            EngineHost.SyncTree(go);
        }

        internal void Link(Transform p)
        {
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
        }

        public Transform root { get { var t = this; while (t._parent != null) t = t._parent; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        // A child by name, or a path of names "a/b/c"; inactive children too.
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
    }

    // Anchors at the centre of the parent: anchoredPosition is the local x/y of the pivot (default the centre),
    // sizeDelta the size.
    public sealed class RectTransform : Transform
    {
        Vector2 _size;
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get => _size; set => _size = value; }
        public Vector2 anchoredPosition { get => new Vector2(lp.x, lp.y); set => lp = new Vector3(value.x, value.y, lp.z); }
        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(_size, pivot);
            set { var max = offsetMax; _size = max - value; anchoredPosition = value + Vector2.Scale(_size, pivot); }
        }
        public Vector2 offsetMax
        {
            get => offsetMin + _size;
            set { var min = offsetMin; _size = value - min; anchoredPosition = min + Vector2.Scale(_size, pivot); }
        }
        public Rect rect => new Rect(-_size.x * pivot.x, -_size.y * pivot.y, _size.x, _size.y);

        // Bottom-left, top-left, top-right, bottom-right in world space.
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            // A null or short array throws here; Unity logs an error and returns instead.
            var r = rect;
            fourCornersArray[0] = TransformPoint(new Vector3(r.xMin, r.yMin));
            fourCornersArray[1] = TransformPoint(new Vector3(r.xMin, r.yMax));
            fourCornersArray[2] = TransformPoint(new Vector3(r.xMax, r.yMax));
            fourCornersArray[3] = TransformPoint(new Vector3(r.xMax, r.yMin));
        }
    }
}

namespace UnityEngine
{
    public static class RectTransformUtility
    {
        // The screen point through the camera (orthographic, looking along +z) into the rect's local space.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = cam == null ? (Vector3)screenPoint : cam.ViewportToWorldPoint(new Vector3(screenPoint.x / Screen.width, screenPoint.y / Screen.height, 0f));
            localPoint = rect.InverseTransformPoint(world);
            // Always true here; Unity returns false when the camera ray misses the rect's plane.
            return true;
        }
    }
}
