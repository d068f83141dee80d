// Stand-in for the Unity engine's Transform and RectTransform: a hierarchy whose world positions follow
// from each level's position, Z rotation and scale. anchoredPosition is the local x and y from the centre
// of the parent's rect (anchors at the centre; the parent's pivot may be elsewhere) and sizeDelta is the
// rect's size.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal List<Transform> Children = new List<Transform>();
        internal Vector3 _localPosition;
        internal Vector3 _localEuler;
        internal Vector3 _localScale = Vector3.one;

        public Transform parent { get => _parent; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t._parent != null) t = t._parent; return t; } }
        public int childCount => Children.Count;
        public Transform GetChild(int index) => Children[index];
        public IEnumerator GetEnumerator() => Children.ToList().GetEnumerator();

        public Vector3 localPosition { get => _localPosition; set => _localPosition = value; }
        public Vector3 localScale { get => _localScale; set => _localScale = value; }
        public Vector3 localEulerAngles { get => _localEuler; set => _localEuler = new Vector3(Norm(value.x), Norm(value.y), Norm(value.z)); }
        static float Norm(float a) { a %= 360f; return a < 0 ? a + 360f : a; }

        public Vector3 lossyScale => _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale);
        public Vector3 eulerAngles
        {
            // World angles are the plain sum of each level's local angles and are never wrapped,
            // unlike Unity's eulerAngles, which stay in 0 to 360: a parent at 270 and a child at
            // 180 read 450 here.
            get => _parent == null ? _localEuler : _parent.eulerAngles + _localEuler;
            set => localEulerAngles = _parent == null ? value : value - _parent.eulerAngles;
        }

        public Vector3 position
        {
            get => _parent == null ? _localPosition : _parent.TransformPoint(_localPosition);
            set => _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }

        /// <summary>Local point to world: scaled, turned by Z, then moved, level by level.</summary>
        public Vector3 TransformPoint(Vector3 p)
        {
            // Only the Z angle turns the point and X and Y angles are ignored, unlike Unity, which
            // applies the full rotation.
            var s = Vector3.Scale(p, _localScale);
            float a = _localEuler.z * Mathf.Deg2Rad, c = Mathf.Cos(a), n = Mathf.Sin(a);
            var r = new Vector3(s.x * c - s.y * n, s.x * n + s.y * c, s.z) + _localPosition;
            return _parent == null ? r : _parent.TransformPoint(r);
        }
        public Vector3 InverseTransformPoint(Vector3 w)
        {
            var p = (_parent == null ? w : _parent.InverseTransformPoint(w)) - _localPosition;
            float a = -_localEuler.z * Mathf.Deg2Rad, c = Mathf.Cos(a), n = Mathf.Sin(a);
            var r = new Vector3(p.x * c - p.y * n, p.x * n + p.y * c, p.z);
            return new Vector3(Div(r.x, _localScale.x), Div(r.y, _localScale.y), Div(r.z, _localScale.z));
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;


        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == this || p == _parent) return;
            Vector3 wp = position, we = eulerAngles, ws = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            if (_parent != null) _parent.Children.Remove(this); else Runtime.Roots.Remove(gameObject);
            _parent = p;
            if (p != null) p.Children.Add(this); else Runtime.Roots.Add(gameObject);
            if (worldPositionStays)
            {
                position = wp; eulerAngles = we;
                var ps = p == null ? Vector3.one : p.lossyScale;
                _localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            if (p != null && p.gameObject._asset) Runtime.MarkAsset(gameObject);
            Runtime.HierarchyActiveChanged(gameObject, wasActive);
        }

        List<Transform> Siblings => _parent != null ? _parent.Children : null;
        public void SetAsFirstSibling() { var s = Siblings; if (s == null) return; s.Remove(this); s.Insert(0, this); }
        public void SetAsLastSibling() { var s = Siblings; if (s == null) return; s.Remove(this); s.Add(this); }
        public void SetSiblingIndex(int i) { var s = Siblings; if (s == null) return; s.Remove(this); s.Insert(Math.Min(Math.Max(i, 0), s.Count), this); }
        /// <summary>
        /// A root reads index 0 and the sibling setters above skip it, unlike Unity, which orders
        /// root objects within their scene.
        /// </summary>
        public int GetSiblingIndex() => Siblings?.IndexOf(this) ?? 0;

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.Children.FirstOrDefault(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }

        internal Component FindInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !gameObject.activeInHierarchy) return null;
            var c = gameObject.GetComponent(type);
            if (c != null) return c;
            foreach (var ch in Children) { var r = ch.FindInChildren(type, includeInactive); if (r != null) return r; }
            return null;
        }
        internal IEnumerable<Component> AllInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !gameObject.activeInHierarchy) yield break;
            foreach (var c in gameObject._components) if (!c._destroyed && type.IsInstanceOfType(c)) yield return c;
            foreach (var ch in Children.ToArray()) foreach (var r in ch.AllInChildren(type, includeInactive)) yield return r;
        }
    }

    public class RectTransform : Transform
    {
        internal Vector2 _sizeDelta = new Vector2(100, 100);
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get => _sizeDelta; set => _sizeDelta = value; }
        /// <summary>The parent rect's centre in the parent's local space: zero unless its pivot is off the centre.</summary>
        Vector2 AnchorCentre => _parent is RectTransform p ? new Vector2((0.5f - p.pivot.x) * p._sizeDelta.x, (0.5f - p.pivot.y) * p._sizeDelta.y) : Vector2.zero;
        public Vector2 anchoredPosition
        {
            // anchorMin and anchorMax are ignored here, while Unity measures anchoredPosition from
            // the point the anchors set.
            get => new Vector2(_localPosition.x, _localPosition.y) - AnchorCentre;
            set { var c = AnchorCentre; _localPosition = new Vector3(value.x + c.x, value.y + c.y, _localPosition.z); }
        }
        /// <summary>
        /// The size is sizeDelta alone, whereas in Unity sizeDelta is added to the anchors' span,
        /// so the two agree only when both anchors meet.
        /// </summary>
        public Rect rect => new Rect(-_sizeDelta.x * pivot.x, -_sizeDelta.y * pivot.y, _sizeDelta.x, _sizeDelta.y);

        internal void CopyFrom(Transform src)
        {
            _localPosition = src._localPosition; _localEuler = src._localEuler; _localScale = src._localScale;
            if (src is RectTransform r) { _sizeDelta = r._sizeDelta; anchorMin = r.anchorMin; anchorMax = r.anchorMax; pivot = r.pivot; }
        }
    }
}
