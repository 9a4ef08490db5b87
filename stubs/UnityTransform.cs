// Stand-in for the Unity engine (Transform, RectTransform), written for this project.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    /// <summary>Position, rotation and scale relative to the parent; world values go through the parent chain.</summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        internal Vector3 localPos;
        internal Quaternion localRot = Quaternion.identity;
        internal Vector3 localSc = Vector3.one;

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return localSc; } set { localSc = value; } }
        public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return parentT == null ? localPos : parentT.TransformPoint(localPos); }
            set { localPos = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentT == null ? localRot : parentT.rotation * localRot; }
            set { localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return parentT == null ? localSc : Vector3.Scale(parentT.lossyScale, localSc); } }

        /// <summary>The red axis in world space; setting it turns the shortest way (so -x turns 180 degrees about z).</summary>
        public Vector3 right
        {
            get { return rotation * Vector3.right; }
            set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
        }

        public Transform parent { get { return parentT; } set { SetParent(value, true); } }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentT != null) t = t.parentT;
                return t;
            }
        }

        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException from the list here, where Unity
        /// throws a UnityException (Transform child out of bounds).
        /// </summary>
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

        /// <summary>A child by name, or by a path of names separated by '/'.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children)
                {
                    if (c.name == part) { next = c; break; }
                }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localPos + localRot * Vector3.Scale(localSc, p);
            return parentT == null ? v : parentT.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(localRot) * ((parentT == null ? p : parentT.InverseTransformPoint(p)) - localPos);
            return Divide(v, localSc);
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position += relativeTo == Space.World ? translation : rotation * translation;
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        /// <summary>Moves under p (null: to the root of the scene it is in); keeps the world pose if asked.</summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentT) return;
            for (Transform a = p; a != null; a = a.parentT)
            {
                if (a == this)
                {
                    Debug.LogError("Cannot make a transform a child of itself or its children: " + name);
                    return;
                }
            }
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            GameObject oldRoot = root.go;
            Relink(p);
            if (p == null)
            {
                go.scene = oldRoot.scene;
                go.asset = oldRoot.asset;
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                localSc = p == null ? scale : Divide(scale, p.lossyScale);
            }
            Engine.Sync(go);
        }

        internal void Relink(Transform p)
        {
            if (parentT != null) parentT.children.Remove(this);
            parentT = p;
            if (p != null) p.children.Add(this);
        }

        /// <summary>AddComponent&lt;RectTransform&gt;: the plain transform is replaced, keeping its place.</summary>
        internal void BecomeRect()
        {
            RectTransform r = new RectTransform();
            r.go = go;
            r.localPos = localPos;
            r.localRot = localRot;
            r.localSc = localSc;
            r.children = children;
            foreach (Transform c in children) c.parentT = r;
            r.parentT = parentT;
            if (parentT != null) parentT.children[parentT.children.IndexOf(this)] = r;
            go.components[0] = r;
            destroyed = true;
        }

        private static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }
    }

    /// <summary>A UI transform. Anchors and pivot sit at the parent's centre, so anchoredPosition is the local x and y.</summary>
    public sealed class RectTransform : Transform
    {
        /// <summary>
        /// RectTransform has only anchoredPosition in this stub. Unity's also has anchorMin,
        /// anchorMax, pivot, sizeDelta and rect, and measures anchoredPosition from the anchor
        /// reference point rather than the parent's centre.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPos.x, localPos.y); }
            set { localPos = new Vector3(value.x, value.y, localPos.z); }
        }
    }
}
