// Stand-in for UnityEngine (Unity 5.x): Transform, the scene hierarchy with local and world placement.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentRef;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPositionRaw = new Vector3(0f, 0f, 0f);
        internal Quaternion localRotationRaw = Quaternion.identity;
        internal Vector3 localScaleRaw = new Vector3(1f, 1f, 1f);

        public bool hasChanged { get; set; }

        // ---- local ----

        public Vector3 localPosition
        {
            get { return localPositionRaw; }
            set { localPositionRaw = value; hasChanged = true; }
        }

        public Quaternion localRotation
        {
            get { return localRotationRaw; }
            set { localRotationRaw = value; hasChanged = true; }
        }

        public Vector3 localScale
        {
            get { return localScaleRaw; }
            set { localScaleRaw = value; hasChanged = true; }
        }

        // ---- world ----

        public Vector3 position
        {
            get { return parentRef == null ? localPositionRaw : parentRef.TransformPoint(localPositionRaw); }
            set { localPosition = parentRef == null ? value : parentRef.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentRef == null ? localRotationRaw : parentRef.rotation * localRotationRaw; }
            set { localRotation = parentRef == null ? value : Quaternion.Inverse(parentRef.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            // Multiplies the scales axis by axis and ignores rotation; Unity derives lossyScale
            // from the world matrix, so under a rotated parent with non-uniform scale the two
            // results differ.
            get { return parentRef == null ? localScaleRaw : Vector3.Scale(parentRef.lossyScale, localScaleRaw); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value, Vector3.up); }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 v = localPositionRaw + localRotationRaw * Vector3.Scale(localScaleRaw, position);
            return parentRef == null ? v : parentRef.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 v = parentRef == null ? position : parentRef.InverseTransformPoint(position);
            v = Quaternion.Inverse(localRotationRaw) * (v - localPositionRaw);
            return Div(v, localScaleRaw);
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        // ---- motion ----

        public void Translate(Vector3 translation)
        {
            position = position + TransformDirection(translation);
        }

        public void Translate(float x, float y, float z)
        {
            Translate(new Vector3(x, y, z));
        }

        public void Rotate(Vector3 eulerAngles)
        {
            localRotation = localRotationRaw * Quaternion.Euler(eulerAngles);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle));
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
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

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude > 1e-12f)
            {
                rotation = Quaternion.LookRotation(dir, worldUp);
            }
        }

        // ---- hierarchy ----

        public Transform parent
        {
            get { return parentRef; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentRef != null)
                {
                    t = t.parentRef;
                }
                return t;
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == parentRef)
            {
                return;
            }
            if (parent != null && parent.IsChildOf(this))
            {
                Debug.LogError("Cannot make " + name + " a child of its own descendant " + parent.name);
                return;
            }
            Vector3 wp = position;
            Quaternion wr = rotation;
            Vector3 ws = lossyScale;
            bool wasActive = gameObjectRef.activeInHierarchy;
            SetParentRaw(parent);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                localScale = parent == null ? ws : Div(ws, parent.lossyScale);
            }
            if (gameObjectRef.IsLive && wasActive != gameObjectRef.activeInHierarchy)
            {
                Engine.RefreshHierarchy(gameObjectRef);
            }
        }

        internal void SetParentRaw(Transform parent)
        {
            if (parentRef != null)
            {
                parentRef.children.Remove(this);
            }
            parentRef = parent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
            hasChanged = true;
        }

        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                Transform next = null;
                foreach (Transform child in t.children)
                {
                    if (!child.destroyed && child.gameObjectRef.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                t = next;
            }
            return t;
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count)
            {
                throw new UnityException("Transform child out of bounds");
            }
            return children[index];
        }

        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t.parentRef)
            {
                if (t == parent)
                {
                    return true;
                }
            }
            return false;
        }

        static Vector3 Div(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }

        public IEnumerator GetEnumerator()
        {
            // Walks a copy of the child list, so children reparented or added during a foreach do
            // not change what is visited; Unity's enumerator reads the live children by index and
            // can skip some when the list changes mid-loop.
            return children.ToArray().GetEnumerator();
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }
}
