// Stand-in for UnityEngine (Unity 5.x): Collider, its box, sphere and capsule kinds, and PhysicMaterial.
using System;

namespace UnityEngine
{
    public enum PhysicMaterialCombine
    {
        Average = 0,
        Multiply = 1,
        Minimum = 2,
        Maximum = 3
    }

    public class PhysicMaterial : Object
    {
        public float dynamicFriction { get; set; } = 0.6f;
        public float staticFriction { get; set; } = 0.6f;
        public float bounciness { get; set; }
        public PhysicMaterialCombine frictionCombine { get; set; }
        public PhysicMaterialCombine bounceCombine { get; set; }

        public PhysicMaterial()
        {
        }

        public PhysicMaterial(string name)
        {
            this.name = name;
        }
    }

    // Every collider takes part in physics as its world axis-aligned bounding box.
    public class Collider : Component
    {
        PhysicMaterial sharedMaterialRef;
        bool ownMaterial;

        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public float contactOffset { get; set; } = 0.01f;

        // Reading it gives this collider its own copy, as in Unity.
        public PhysicMaterial material
        {
            get
            {
                if (!ownMaterial)
                {
                    PhysicMaterial copy = new PhysicMaterial();
                    if (sharedMaterialRef != null)
                    {
                        copy.name = sharedMaterialRef.name + " (Instance)";
                        copy.dynamicFriction = sharedMaterialRef.dynamicFriction;
                        copy.staticFriction = sharedMaterialRef.staticFriction;
                        copy.bounciness = sharedMaterialRef.bounciness;
                        copy.frictionCombine = sharedMaterialRef.frictionCombine;
                        copy.bounceCombine = sharedMaterialRef.bounceCombine;
                    }
                    sharedMaterialRef = copy;
                    ownMaterial = true;
                }
                return sharedMaterialRef;
            }
            set
            {
                sharedMaterialRef = value;
                ownMaterial = true;
            }
        }

        internal float Friction
        {
            // The physics step reads only this value, so staticFriction, bounciness and the
            // combine modes have no effect on contacts here, unlike Unity, which applies them all.
            get { return sharedMaterialRef != null ? sharedMaterialRef.dynamicFriction : 0.6f; }
        }

        // The rigidbody on this object or the nearest parent.
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.GetComponent<Rigidbody>();
                    if (rb != null)
                    {
                        return rb;
                    }
                }
                return null;
            }
        }

        public Bounds bounds
        {
            get
            {
                Vector3 min, max;
                GetWorldBox(out min, out max);
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            Vector3 min, max;
            GetWorldBox(out min, out max);
            for (int i = 0; i < 3; i++)
            {
                position[i] = Math.Min(Math.Max(position[i], min[i]), max[i]);
            }
            return position;
        }

        /// <summary>
        /// Collider kinds without their own override count here as a single point at the
        /// transform's position, whereas Unity gives every collider a real shape.
        /// </summary>
        internal virtual void GetWorldBox(out Vector3 min, out Vector3 max)
        {
            min = max = transform.position;
        }

        // The world box around a local box (center, half size), through the transform's rotation and scale.
        protected void LocalBoxToWorld(Vector3 center, Vector3 half, out Vector3 min, out Vector3 max)
        {
            Transform t = transform;
            Vector3 c = t.TransformPoint(center);
            Vector3 ax = t.TransformPoint(center + new Vector3(half.x, 0f, 0f)) - c;
            Vector3 ay = t.TransformPoint(center + new Vector3(0f, half.y, 0f)) - c;
            Vector3 az = t.TransformPoint(center + new Vector3(0f, 0f, half.z)) - c;
            Vector3 e = new Vector3(
                Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
                Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            min = c - e;
            max = c + e;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);

        internal override void GetWorldBox(out Vector3 min, out Vector3 max)
        {
            LocalBoxToWorld(center, size * 0.5f, out min, out max);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override void GetWorldBox(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.TransformPoint(center);
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            Vector3 e = new Vector3(r, r, r);
            min = c - e;
            max = c + e;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;

        // The box around the segment between the end spheres' centres, widened by the radius, so
        // turning the capsule about its own axis leaves its box as it is.
        internal override void GetWorldBox(out Vector3 min, out Vector3 max)
        {
            int d = Math.Min(Math.Max(direction, 0), 2);
            Vector3 along = Vector3.zero;
            along[d] = Math.Max(height * 0.5f - radius, 0f);
            Vector3 a = transform.TransformPoint(center + along), b = transform.TransformPoint(center - along);
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s[(d + 1) % 3]), Math.Abs(s[(d + 2) % 3]));
            Vector3 e = new Vector3(r, r, r);
            min = Vector3.Min(a, b) - e;
            max = Vector3.Max(a, b) + e;
        }
    }
}
