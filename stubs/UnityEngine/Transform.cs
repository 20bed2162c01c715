// Stand-in for the Unity engine: Transform (parents, local and world position, rotation and scale, children).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 lp;
        Quaternion lr = Quaternion.identity;
        Vector3 ls = Vector3.one;
        Vector3 eulerHint;
        bool hint;

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set { lr = value; hint = false; } }
        public Vector3 localScale { get => ls; set => ls = value; }

        /// <summary>Reads back the angles last set (kept in 0..360), else the rotation's Euler angles.</summary>
        public Vector3 localEulerAngles
        {
            get => hint ? eulerHint : lr.eulerAngles;
            set
            {
                lr = Quaternion.Euler(value);
                eulerHint = new Vector3(Quaternion.Wrap(value.x), Quaternion.Wrap(value.y), Quaternion.Wrap(value.z));
                hint = true;
            }
        }

        public Vector3 position
        {
            get => parentT == null ? lp : parentT.TransformPoint(lp);
            set => lp = parentT == null ? value : parentT.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentT == null ? lr : parentT.rotation * lr;
            set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        internal Vector3 lossyScale => parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls);

        /// <summary>Setting it keeps the world position, rotation and scale.</summary>
        public Transform parent
        {
            get => parentT;
            set
            {
                if (ReferenceEquals(value, parentT)) return;
                Vector3 pos = position, sc = lossyScale;
                Quaternion rot = rotation;
                bool was = go.activeInHierarchy;
                parentT?.children.Remove(this);
                parentT = value;
                value?.children.Add(this);
                position = pos;
                Quaternion nr = value == null ? rot : Quaternion.Inverse(value.rotation) * rot;
                if (nr != lr) localRotation = nr;
                Vector3 ps = value == null ? Vector3.one : value.lossyScale;
                ls = new Vector3(Div(sc.x, ps.x), Div(sc.y, ps.y), Div(sc.z, ps.z));
                EngineHost.ActiveChanged(go, was);
            }
        }

        internal void CopyLocal(Transform s)
        {
            lp = s.lp; lr = s.lr; ls = s.ls; eulerHint = s.eulerHint; hint = s.hint;
        }

        /// <summary>A clone with no parent sits at the original's world position and rotation, with its local scale.</summary>
        internal void PlaceAtWorldOf(Transform s)
        {
            if (s.parentT == null) return;
            lp = s.position;
            Quaternion r = s.rotation;
            if (r != lr) localRotation = r;
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        Vector3 TransformPoint(Vector3 p)
        {
            Vector3 x = lp + lr * Vector3.Scale(ls, p);
            return parentT == null ? x : parentT.TransformPoint(x);
        }

        Vector3 InverseTransformPoint(Vector3 w)
        {
            Vector3 l = parentT == null ? w : parentT.InverseTransformPoint(w);
            Vector3 d = Quaternion.Inverse(lr) * (l - lp);
            return new Vector3(Div(d.x, ls.x), Div(d.y, ls.y), Div(d.z, ls.z));
        }

        /// <summary>Moves along the object's own axes (Space.Self).</summary>
        public void Translate(Vector3 translation) => position += rotation * translation;

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>The first direct child of that name, inactive ones included.</summary>
        public Transform Find(string n) => children.Find(c => c.go.name == n);

        /// <summary>
        /// As with Find here, a name containing '/' is compared whole against one child's name.
        /// Unity's Find reads such a name as a path down through the children.
        /// </summary>
        public Transform FindChild(string n) => Find(n);
    }
}
