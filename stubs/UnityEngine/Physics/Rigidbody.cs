// Stand-in for UnityEngine (Unity 5.x): Rigidbody and its enums, integrated by Physics.Simulate.
using System;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public enum RigidbodyInterpolation
    {
        None = 0,
        Interpolate = 1,
        Extrapolate = 2
    }

    public enum CollisionDetectionMode
    {
        Discrete = 0,
        Continuous = 1,
        ContinuousDynamic = 2
    }

    public class Rigidbody : Component
    {
        // Forces wait for the next physics step, as in Unity: a velocity change and an acceleration.
        Vector3 pendingVelocity;
        Vector3 pendingAcceleration;

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public bool detectCollisions { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }
        public RigidbodyInterpolation interpolation { get; set; }
        public CollisionDetectionMode collisionDetectionMode { get; set; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: pendingAcceleration += force * (1f / SafeMass); break;
                case ForceMode.Acceleration: pendingAcceleration += force; break;
                case ForceMode.Impulse: pendingVelocity += force * (1f / SafeMass); break;
                default: pendingVelocity += force; break;
            }
        }

        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            AddForce(transform.TransformDirection(force), mode);
        }

        // Rotation is not simulated: torque only changes angularVelocity (inertia taken as mass).
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            // Unlike Unity, which applies torque during the next physics step and leaves a
            // kinematic body alone, this changes angularVelocity at once whatever isKinematic
            // says, scaling Force and Acceleration by Time.fixedDeltaTime.
            float dt = Time.fixedDeltaTime;
            switch (mode)
            {
                case ForceMode.Force: torque = torque * (dt / SafeMass); break;
                case ForceMode.Acceleration: torque = torque * dt; break;
                case ForceMode.Impulse: torque = torque * (1f / SafeMass); break;
            }
            angularVelocity = Freeze(angularVelocity + torque, 4);
        }

        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            AddTorque(transform.TransformDirection(torque), mode);
        }

        // The push points away from the explosion (moved down by upwardsModifier) and falls off
        // linearly to nothing at explosionRadius (no falloff when the radius is 0).
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 target = transform.position;
            Collider c = GetComponent<Collider>();
            if (c != null)
            {
                target = c.ClosestPointOnBounds(explosionPosition);
            }
            float distance = (target - explosionPosition).magnitude;
            if (explosionRadius > 0f && distance > explosionRadius)
            {
                return;
            }
            float scale = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
            Vector3 from = explosionPosition - new Vector3(0f, upwardsModifier, 0f);
            Vector3 dir = (transform.position - from).normalized;
            if (dir.sqrMagnitude == 0f)
            {
                dir = Vector3.up;
            }
            AddForce(dir * (explosionForce * scale), mode);
        }

        public void MovePosition(Vector3 position)
        {
            // Sets the transform at once and skips interpolation, whereas Unity's MovePosition
            // takes effect during the next physics step.
            transform.position = position;
        }

        /// <summary>
        /// Empty in this stub, which keeps no sleep state, while Unity wakes a sleeping body here.
        /// </summary>
        public void WakeUp()
        {
        }

        float SafeMass
        {
            get { return mass > 0f ? mass : 1f; }
        }

        internal float InverseMass
        {
            get { return 1f / SafeMass; }
        }

        internal bool IsFrozen(int axis)
        {
            return ((int)constraints & (2 << axis)) != 0;
        }

        // shift 1 for position flags (2, 4, 8), 4 for rotation flags (16, 32, 64).
        Vector3 Freeze(Vector3 v, int shift)
        {
            for (int i = 0; i < 3; i++)
            {
                if (((int)constraints & (1 << (shift + i))) != 0)
                {
                    v[i] = 0f;
                }
            }
            return v;
        }

        // One fixed step of a non-kinematic body: pending forces, gravity, drag, then the move.
        internal void Integrate(float dt)
        {
            Vector3 v = velocity + pendingVelocity + pendingAcceleration * dt;
            ClearForces();
            if (useGravity)
            {
                v += Physics.gravity * dt;
            }
            v = Freeze(v * Math.Max(0f, 1f - drag * dt), 1);
            velocity = v;
            angularVelocity = Freeze(angularVelocity * Math.Max(0f, 1f - angularDrag * dt), 4);
            transform.position = transform.position + v * dt;
        }

        internal void ClearForces()
        {
            pendingVelocity = Vector3.zero;
            pendingAcceleration = Vector3.zero;
        }
    }
}
