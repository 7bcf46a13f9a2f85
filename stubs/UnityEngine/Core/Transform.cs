// Stand-in for Unity's UnityEngine.Transform and RectTransform (the engine can't be had here): local
// position/rotation relative to the parent, world values through the parent chain (scale is stored only).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Vector3 lp;
        internal Quaternion lr = Quaternion.identity;
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localScale = Vector3.one;

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Quaternion localRotation { get { return lr; } set { lr = Quaternion.Normalize(value); } }

        public Vector3 position
        {
            get { return parentT == null ? lp : parentT.position + parentT.rotation * lp; }
            set { lp = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * (value - parentT.position); }
        }
        public Quaternion rotation
        {
            get { return parentT == null ? lr : parentT.rotation * lr; }
            set { lr = Quaternion.Normalize(parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value); }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Transform parent { get { return parentT; } }
        public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
        /// <summary>
        /// An out-of-range index throws ArgumentOutOfRangeException from the list; Unity throws
        /// UnityException.
        /// </summary>
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentT) return;
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 wp = position;
            Quaternion wr = rotation;
            if (parentT != null) parentT.children.Remove(this);
            parentT = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays) { position = wp; rotation = wr; }
            if (wasActive != gameObject.activeInHierarchy) Host.ActivationChanged(gameObject, !wasActive);
        }

        public void Translate(Vector3 translation) { position += rotation * translation; }

        public void Rotate(float x, float y, float z) { localRotation = lr * Quaternion.Euler(x, y, z); }

        public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
        }

        // Puts `repl` in the place of `old` (same object, parent slot, children and local values).
        internal static Transform Replace(Transform old, Transform repl)
        {
            GameObject g = old.go;
            repl.go = g;
            repl.lp = old.lp;
            repl.lr = old.lr;
            repl.localScale = old.localScale;
            repl.parentT = old.parentT;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = repl;
            foreach (Transform c in old.children) { c.parentT = repl; repl.children.Add(c); }
            old.children.Clear();
            old.parentT = null;
            old.destroyed = true;
            g.components[0] = repl;
            return repl;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        /// <summary>
        /// Here this is simply local x and y; in Unity it also depends on the anchors and the
        /// pivot.
        /// </summary>
        public Vector2 anchoredPosition { get { return new Vector2(lp.x, lp.y); } set { lp.x = value.x; lp.y = value.y; } }
    }
}
