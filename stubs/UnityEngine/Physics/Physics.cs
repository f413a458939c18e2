// Stand-in for UnityEngine (Unity 5.x): Physics (small box physics, queries, contact messages), RaycastHit, Collision, ContactPoint.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }

        public Rigidbody rigidbody
        {
            get { return collider != null ? collider.attachedRigidbody : null; }
        }

        public Transform transform
        {
            get
            {
                Rigidbody rb = rigidbody;
                return rb != null ? rb.transform : collider != null ? collider.transform : null;
            }
        }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Collider thisCollider { get; internal set; }
        public Collider otherCollider { get; internal set; }
    }

    // What one side of a contact receives about the other side.
    public class Collision
    {
        public Collider collider { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }

        public Rigidbody rigidbody
        {
            get { return collider != null ? collider.attachedRigidbody : null; }
        }

        public Transform transform
        {
            get
            {
                Rigidbody rb = rigidbody;
                return rb != null ? rb.transform : collider != null ? collider.transform : null;
            }
        }

        public GameObject gameObject
        {
            get
            {
                Transform t = transform;
                return t != null ? t.gameObject : null;
            }
        }
    }

    public class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        // ---- queries: against each enabled collider's world box; triggers count ----

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return First(Cast(origin, direction, 0f, maxDistance, layerMask), out hitInfo);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            // Sorted nearest first here, as Cast returns them; Unity's RaycastAll gives its hits
            // in no set order.
            return Cast(origin, direction, 0f, maxDistance, layerMask).ToArray();
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return First(Cast(origin, direction, radius, maxDistance, layerMask), out hitInfo);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            List<Collider> result = new List<Collider>();
            foreach (Collider c in LiveColliders())
            {
                if (!InMask(c, layerMask))
                {
                    continue;
                }
                // Distance is taken to the collider's world box, so near a rotated box's corners,
                // a sphere's box corners or a capsule's ends this reports overlaps that Unity,
                // which tests the real shapes, would not.
                Vector3 closest = c.ClosestPointOnBounds(position);
                if ((closest - position).sqrMagnitude <= radius * radius)
                {
                    result.Add(c);
                }
            }
            return result.ToArray();
        }

        static bool First(List<RaycastHit> hits, out RaycastHit hitInfo)
        {
            hitInfo = hits.Count > 0 ? hits[0] : default(RaycastHit);
            return hits.Count > 0;
        }

        // Hits sorted by distance. A cast that starts inside a box does not hit it, as in Unity.
        static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Vector3 dir = direction.normalized;
            if (dir.sqrMagnitude == 0f)
            {
                return hits;
            }
            // The swept sphere is modelled as the box grown by the radius on every side, so past a
            // box's edges and corners it hits where Unity's real sphere would still pass by.
            Vector3 grow = new Vector3(radius, radius, radius);
            foreach (Collider c in LiveColliders())
            {
                if (!InMask(c, layerMask))
                {
                    continue;
                }
                Vector3 min, max;
                c.GetWorldBox(out min, out max);
                float t;
                Vector3 normal;
                if (RayBox(origin, dir, min - grow, max + grow, out t, out normal) && t <= maxDistance)
                {
                    RaycastHit hit = new RaycastHit();
                    hit.point = origin + dir * t - normal * radius;
                    hit.normal = normal;
                    hit.distance = t;
                    hit.collider = c;
                    hits.Add(hit);
                }
            }
            return hits.OrderBy(h => h.distance).ToList();
        }

        // Slab test; t is where the ray enters the box, normal the face it enters through.
        static bool RayBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float t, out Vector3 normal)
        {
            float tMin = float.NegativeInfinity;
            float tMax = float.PositiveInfinity;
            normal = Vector3.zero;
            t = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < min[i] || o[i] > max[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i];
                float t2 = (max[i] - o[i]) / d[i];
                float near = Math.Min(t1, t2);
                float far = Math.Max(t1, t2);
                if (near > tMin)
                {
                    tMin = near;
                    normal = Vector3.zero;
                    normal[i] = d[i] > 0f ? -1f : 1f;
                }
                tMax = Math.Min(tMax, far);
                if (tMin > tMax)
                {
                    return false;
                }
            }
            t = tMin;
            return tMin >= 0f;
        }

        static bool InMask(Collider c, int layerMask)
        {
            return ((1 << c.gameObject.layer) & layerMask) != 0;
        }

        static List<Collider> LiveColliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (c.enabled)
                {
                    list.Add(c);
                }
            }
            return list;
        }

        static float Dot(Vector3 a, Vector3 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        // ---- the step ----

        class Body
        {
            public Rigidbody rb;
            public bool dynamic;
            public Vector3 velocityBefore;
            public List<Shape> shapes = new List<Shape>();
        }

        class Shape
        {
            public Collider collider;
            public Body body;
            public Vector3 min, max;
        }

        class Contact
        {
            public Collider a, b;
            public bool trigger;
            public Vector3 point, normal, relativeVelocity; // normal and velocity as a sees them
        }

        static List<Contact> previousContacts = new List<Contact>();

        // Called by the frame loop once per fixed step, right after FixedUpdate.
        internal static void Simulate(float dt)
        {
            Dictionary<Rigidbody, Body> bodies = new Dictionary<Rigidbody, Body>(ReferenceEqualityComparer.Instance);
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
            {
                Body body = new Body { rb = rb, dynamic = !rb.isKinematic };
                if (body.dynamic)
                {
                    rb.Integrate(dt);
                    body.velocityBefore = rb.velocity;
                }
                else
                {
                    rb.ClearForces();
                }
                bodies[rb] = body;
            }

            if (bodies.Count == 0)
            {
                previousContacts = new List<Contact>();
                return;
            }

            List<Shape> shapes = new List<Shape>();
            foreach (Collider c in LiveColliders())
            {
                Rigidbody rb = c.attachedRigidbody;
                Body body = null;
                if (rb != null)
                {
                    if (!rb.detectCollisions)
                    {
                        continue;
                    }
                    if (!bodies.TryGetValue(rb, out body))
                    {
                        body = new Body { rb = rb };
                        bodies[rb] = body;
                    }
                }
                Shape s = new Shape { collider = c, body = body };
                c.GetWorldBox(out s.min, out s.max);
                if (body != null)
                {
                    body.shapes.Add(s);
                }
                shapes.Add(s);
            }

            // Pairs near enough to matter this step; at least one of the two has a rigidbody.
            List<Shape[]> near = new List<Shape[]>();
            // Layers play no part in which pairs collide here, unlike Unity, whose layer collision
            // matrix can leave pairs out.
            for (int i = 0; i < shapes.Count; i++)
            {
                if (shapes[i].body == null)
                {
                    continue;
                }
                for (int j = 0; j < shapes.Count; j++)
                {
                    if (j != i && (j > i || shapes[j].body == null) && Near(shapes[i], shapes[j]))
                    {
                        near.Add(new[] { shapes[i], shapes[j] });
                    }
                }
            }

            // Push bodies out of solid colliders: a few passes, each resolving the vertical
            // contacts first so that bodies slide over seams between ground tiles.
            for (int pass = 0; pass < 3; pass++)
            {
                for (int phase = 0; phase < 2; phase++)
                {
                    foreach (Shape[] pair in near)
                    {
                        Resolve(pair[0], pair[1], phase == 0);
                    }
                }
            }

            List<Contact> current = new List<Contact>();
            HashSet<Collider> taking = new HashSet<Collider>(ReferenceEqualityComparer.Instance);
            foreach (Shape s in shapes)
            {
                taking.Add(s.collider);
            }
            foreach (Shape[] pair in near)
            {
                Contact k = FindContact(pair[0], pair[1]);
                if (k != null)
                {
                    current.Add(k);
                }
            }

            List<Contact> previous = previousContacts;
            previousContacts = current;
            foreach (Contact k in current)
            {
                Send(k, previous.Any(p => Same(p, k)) ? "Stay" : "Enter");
            }
            foreach (Contact p in previous)
            {
                if (taking.Contains(p.a) && taking.Contains(p.b) && !current.Any(k => Same(p, k)))
                {
                    Send(p, "Exit");
                }
            }
        }

        static bool Near(Shape s1, Shape s2)
        {
            const float m = 0.1f;
            return !ReferenceEquals(s1.body, s2.body)
                && s1.min.x < s2.max.x + m && s2.min.x < s1.max.x + m
                && s1.min.y < s2.max.y + m && s2.min.y < s1.max.y + m
                && s1.min.z < s2.max.z + m && s2.min.z < s1.max.z + m;
        }

        static bool Same(Contact p, Contact k)
        {
            return (ReferenceEquals(p.a, k.a) && ReferenceEquals(p.b, k.b)) || (ReferenceEquals(p.a, k.b) && ReferenceEquals(p.b, k.a));
        }

        static bool Movable(Body b, int axis)
        {
            return b != null && b.dynamic && !b.rb.IsFrozen(axis);
        }

        static Vector3 Velocity(Body b)
        {
            return b != null && b.dynamic ? b.rb.velocity : Vector3.zero;
        }

        static void Resolve(Shape s1, Shape s2, bool verticalOnly)
        {
            Body b1 = s1.body, b2 = s2.body;
            if (s1.collider.isTrigger || s2.collider.isTrigger || ReferenceEquals(b1, b2))
            {
                return;
            }
            if (!(b1 != null && b1.dynamic) && !(b2 != null && b2.dynamic))
            {
                return;
            }
            Vector3 overlap = Overlap(s1, s2);
            if (overlap.x <= 0f || overlap.y <= 0f || overlap.z <= 0f)
            {
                return;
            }
            // The axis of least penetration along which something can move.
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if ((Movable(b1, i) || Movable(b2, i)) && (axis < 0 || overlap[i] < overlap[axis]))
                {
                    axis = i;
                }
            }
            if (axis < 0 || (verticalOnly && axis != 1))
            {
                return;
            }
            float sign = (s1.min[axis] + s1.max[axis]) >= (s2.min[axis] + s2.max[axis]) ? 1f : -1f;
            Vector3 n = Vector3.zero;
            n[axis] = sign; // points from s2 towards s1
            bool m1 = Movable(b1, axis), m2 = Movable(b2, axis);
            float w1 = m1 ? b1.rb.InverseMass : 0f, w2 = m2 ? b2.rb.InverseMass : 0f;
            float share1 = w1 / (w1 + w2);
            // The push-out is shared by inverse mass: with masses 1 and 3 and an overlap of 0.2 on
            // the axis, the first body moves 0.15 and the second 0.05. This code changes only
            // positions and linear velocities and sets no angular velocity, whereas Unity's
            // contacts can also spin bodies.
            Move(b1, n * (overlap[axis] * share1));
            Move(b2, n * (-overlap[axis] * (1f - share1)));

            // Velocity into the surface is lost; against a fixed surface friction slows the slide.
            Vector3 v1 = Velocity(b1), v2 = Velocity(b2);
            float approach = Dot(v1 - v2, n);
            if (approach >= 0f)
            {
                return;
            }
            // The impulse only cancels the approaching speed, so nothing bounces here whatever the
            // materials' bounciness, and friction acts only against a side that cannot move along
            // the normal, unlike Unity, which applies both between any bodies. A unit-mass body
            // moving at (2,-3,0) onto fixed ground with the default friction of 0.6 becomes
            // (2,0,0), then its slide of 2 is cut by 0.6×3=1.8, leaving (0.2,0,0).
            float impulse = -approach / (w1 + w2);
            float mu = (s1.collider.Friction + s2.collider.Friction) * 0.5f;
            if (m1)
            {
                b1.rb.velocity = Slide(v1 + n * (impulse * w1), v2, n, m2 ? 0f : mu * -approach);
            }
            if (m2)
            {
                b2.rb.velocity = Slide(v2 - n * (impulse * w2), v1, n, m1 ? 0f : mu * -approach);
            }
        }

        static Vector3 Slide(Vector3 v, Vector3 surface, Vector3 n, float friction)
        {
            Vector3 rel = v - surface;
            Vector3 tangent = rel - n * Dot(rel, n);
            float speed = tangent.magnitude;
            if (speed <= 0f || friction <= 0f)
            {
                return v;
            }
            return v - tangent * (Math.Min(speed, friction) / speed);
        }

        static void Move(Body b, Vector3 delta)
        {
            if (b == null || delta.sqrMagnitude == 0f)
            {
                return;
            }
            b.rb.transform.position = b.rb.transform.position + delta;
            foreach (Shape s in b.shapes)
            {
                s.min += delta;
                s.max += delta;
            }
        }

        static Vector3 Overlap(Shape s1, Shape s2)
        {
            Vector3 o = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                o[i] = Math.Min(s1.max[i], s2.max[i]) - Math.Max(s1.min[i], s2.min[i]);
            }
            return o;
        }

        // A pair that touches (within the contact offsets) and sends messages: triggers when either
        // is a trigger and one has a rigidbody; solid contacts when one is a non-kinematic body.
        static Contact FindContact(Shape s1, Shape s2)
        {
            Body b1 = s1.body, b2 = s2.body;
            if (ReferenceEquals(b1, b2))
            {
                return null;
            }
            bool trigger = s1.collider.isTrigger || s2.collider.isTrigger;
            if (!trigger && !(b1 != null && b1.dynamic) && !(b2 != null && b2.dynamic))
            {
                return null;
            }
            float margin = s1.collider.contactOffset + s2.collider.contactOffset;
            Vector3 overlap = Overlap(s1, s2);
            int axis = 0;
            for (int i = 0; i < 3; i++)
            {
                if (overlap[i] <= -margin)
                {
                    return null;
                }
                if (overlap[i] < overlap[axis])
                {
                    axis = i;
                }
            }
            Contact k = new Contact { a = s1.collider, b = s2.collider, trigger = trigger };
            // Unity reports contact points on the real surfaces; here there is a single point, the
            // centre of the two boxes' overlap (or of their gap when they only touch within the
            // margin), with a normal along a world axis.
            Vector3 point = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                point[i] = (Math.Max(s1.min[i], s2.min[i]) + Math.Min(s1.max[i], s2.max[i])) * 0.5f;
            }
            Vector3 n = Vector3.zero;
            n[axis] = (s1.min[axis] + s1.max[axis]) >= (s2.min[axis] + s2.max[axis]) ? 1f : -1f;
            k.point = point;
            k.normal = n;
            k.relativeVelocity = (b2 != null ? b2.velocityBefore : Vector3.zero) - (b1 != null ? b1.velocityBefore : Vector3.zero);
            return k;
        }

        static void Send(Contact k, string phase)
        {
            if (k.trigger)
            {
                Deliver(k.a, "OnTrigger" + phase, k.b);
                Deliver(k.b, "OnTrigger" + phase, k.a);
                return;
            }
            Deliver(k.a, "OnCollision" + phase, MakeCollision(k.a, k.b, k.point, k.normal, k.relativeVelocity));
            Deliver(k.b, "OnCollision" + phase, MakeCollision(k.b, k.a, k.point, k.normal * -1f, k.relativeVelocity * -1f));
        }

        static Collision MakeCollision(Collider self, Collider other, Vector3 point, Vector3 normal, Vector3 relativeVelocity)
        {
            ContactPoint cp = new ContactPoint { point = point, normal = normal, thisCollider = self, otherCollider = other };
            return new Collision { collider = other, relativeVelocity = relativeVelocity, contacts = new[] { cp } };
        }

        // To the collider's object, and to its rigidbody's object when that is a parent.
        static void Deliver(Collider self, string message, object arg)
        {
            if (self == null)
            {
                return;
            }
            GameObject go = self.gameObject;
            Rigidbody rb = self.attachedRigidbody;
            go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            if (rb != null && !ReferenceEquals(rb.gameObject, go))
            {
                rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
