// Stand-in for the Unity engine: a plain physics step. A body's collider is a point; a collider with
// no body above it is a static horizontal plane at its world y.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public float mass = 1;
        public float drag;
        public float angularDrag = 0.05f;
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public Vector3 inertiaTensor = new Vector3(1, 1, 1);
        public Quaternion inertiaTensorRotation = Quaternion.identity;
        public Vector3 centerOfMass;

        private Vector3 force;
        private Vector3 torque;

        /// <summary>A force in the body's own frame, for this step.</summary>
        public void AddRelativeForce(Vector3 f) => force += transform.TransformDirection(f);

        /// <summary>A torque in the body's own frame, for this step.</summary>
        public void AddRelativeTorque(Vector3 t) => torque += transform.TransformDirection(t);

        internal void Integrate(float dt)
        {
            // Gravity is always added here as a fixed -9.81 on y. Unity applies Physics.gravity,
            // and only to bodies whose useGravity is set.
            velocity += (force / mass + new Vector3(0, -9.81f, 0)) * dt;
            Vector3 t = transform.InverseTransformDirection(torque);
            // Torque is divided by inertiaTensor along the body's own axes. inertiaTensorRotation
            // and centerOfMass are ignored here, though Unity takes both into account.
            Vector3 spin = new Vector3(t.x / inertiaTensor.x, t.y / inertiaTensor.y, t.z / inertiaTensor.z);
            angularVelocity += transform.TransformDirection(spin) * dt;
            velocity = velocity / (1 + drag * dt);
            angularVelocity = angularVelocity / (1 + angularDrag * dt);
            transform.position += velocity * dt;
            float angle = angularVelocity.magnitude * dt;
            if (angle > 0)
            {
                transform.rotation = (Quaternion.AngleAxis(angle, angularVelocity) * transform.rotation).normalized;
            }
            force = Vector3.zero;
            torque = Vector3.zero;
        }
    }

    public class Collider : Component
    {
    }

    /// <summary>
    /// Only the two colliders are kept here. Unity's ContactPoint also gives the contact's point,
    /// normal and separation.
    /// </summary>
    public struct ContactPoint
    {
        public Collider thisCollider;
        public Collider otherCollider;
    }

    public class Collision
    {
        public ContactPoint[] contacts;
    }

    internal static class Physics
    {
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        private static Rigidbody BodyOf(Collider c)
        {
            for (Transform t = c.transform; t is not null; t = t.parent)
            {
                Rigidbody body = t.gameObject.rigidbody;
                if (body is not null)
                {
                    return body;
                }
            }
            return null;
        }

        internal static void Reset() => touching.Clear();

        /// <summary>
        /// Moves every body, lifts each one whose colliders sank below a plane back onto it, and
        /// calls OnCollisionEnter for each collider that starts touching a plane.
        /// </summary>
        internal static void Step(List<GameObject> live)
        {
            Dictionary<Collider, Rigidbody> owners = live.SelectMany(o => o.components.OfType<Collider>()).ToDictionary(c => c, BodyOf);
            List<Collider> planes = owners.Keys.Where(c => owners[c] is null).ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<(Rigidbody, Collision)> entered = new List<(Rigidbody, Collision)>();
            foreach (Rigidbody body in live.Select(o => o.rigidbody).Where(b => b is not null))
            {
                body.Integrate(Time.deltaTime);
                foreach (Collider c in owners.Keys.Where(c => ReferenceEquals(owners[c], body)))
                {
                    foreach (Collider plane in planes)
                    {
                        float lift = plane.transform.position.y - c.transform.position.y;
                        if (lift <= 0)
                        {
                            continue;
                        }
                        body.transform.position += new Vector3(0, lift, 0);
                        body.velocity.y = Mathf.Clamp(body.velocity.y, 0, float.MaxValue);
                        now.Add((c, plane));
                        if (!touching.Contains((c, plane)))
                        {
                            entered.Add((body, new Collision { contacts = new[] { new ContactPoint { thisCollider = c, otherCollider = plane } } }));
                        }
                    }
                }
            }
            touching = now;
            foreach ((Rigidbody body, Collision collision) in entered)
            {
                Engine.Send(body.gameObject, "OnCollisionEnter", collision);
            }
        }
    }
}
