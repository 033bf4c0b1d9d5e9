/*
 * Engine stand-in (not Unity): just enough 2D physics for the scripts to meet. Bodies fall under
 * gravity, a wheel joint's motor drives its body's x velocity while the body stands on the
 * ground, box colliders of different bodies that overlap raise OnCollisionEnter2D/Stay2D/Exit2D
 * on both objects, and a dynamic body (with the bodies under it) rests on top of static
 * colliders, where the ground slows a body no motor drives and damps its turning. Rotation of
 * boxes is ignored.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4,
        FreezePosition = 3, FreezeAll = 7
    }

    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public struct JointMotor2D
    {
        public float motorSpeed;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public bool isKinematic;
        public bool freezeRotation;
        public float inertia = 1f;
        public Vector2 centerOfMass;
        public RigidbodyConstraints2D constraints;
        internal bool grounded;

        public float rotation
        {
            // The angle is folded into -180 to 180 here, whereas Unity's Rigidbody2D.rotation
            // keeps accumulating past a full turn.
            get { float z = transform.eulerAngles.z; return z > 180 ? z - 360 : z; }
            set { transform.eulerAngles = new Vector3(0, 0, value); }
        }

        public void AddTorque(float torque) { AddTorque(torque, ForceMode2D.Force); }

        public void AddTorque(float torque, ForceMode2D mode)
        {
            float change = torque / (inertia > 0 ? inertia : 1f);
            angularVelocity += mode == ForceMode2D.Force ? change * Host.Step : change;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        /// <summary>
        /// Every collider here is an axis-aligned box of this size, whereas in Unity size belongs
        /// to BoxCollider2D and Collider2D itself has none.
        /// </summary>
        public Vector2 size = new Vector2(1, 1);

        internal Rect Box
        {
            get
            {
                Vector3 s = transform.lossyScale, p = transform.position;
                float w = Math.Abs(size.x * s.x), h = Math.Abs(size.y * s.y);
                return new Rect(p.x - w / 2, p.y - h / 2, w, h);
            }
        }

        internal Rigidbody2D Body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D b = t.gameObject.GetComponent<Rigidbody2D>();
                    if (b != null) return b;
                }
                return null;
            }
        }
    }

    public class WheelJoint2D : Behaviour
    {
        public JointMotor2D motor;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public Rigidbody2D rigidbody;
        public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
    }

    public static class Physics2D
    {
        /// <summary>
        /// Gravity here is a fixed downward magnitude, whereas Unity exposes Physics2D.gravity as a
        /// settable Vector2.
        /// </summary>
        public const float Gravity = 9.81f;
        /// <summary>The wheel radius that turns a motor speed (deg/s) into body speed.</summary>
        public const float WheelRadius = 0.5f;
        private static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        internal static void Simulate(float dt)
        {
            var bodies = new List<Rigidbody2D>();
            var colliders = new List<Collider2D>();
            foreach (GameObject g in Host.Objects.ToArray())
            {
                if (!g.activeInHierarchy) continue;
                Rigidbody2D body = g.GetComponent<Rigidbody2D>();
                if (body != null && !body.destroyed) bodies.Add(body);
                // Trigger colliders are dropped entirely, so OnTriggerEnter2D and its kin are
                // never raised here, unlike Unity, which sends trigger messages for them.
                foreach (Collider2D c in g.GetComponents<Collider2D>()) if (c.enabled && !c.isTrigger) colliders.Add(c);
            }
            var statics = new List<Rect>();
            foreach (Collider2D c in colliders) if (c.Body == null) statics.Add(c.Box);
            foreach (Rigidbody2D body in bodies) Move(body, dt, colliders, statics);
            Touching(colliders);
        }

        private static bool UnderAnotherBody(Rigidbody2D body)
        {
            for (Transform t = body.transform.parent; t != null; t = t.parent)
                if (t.gameObject.GetComponent<Rigidbody2D>() != null) return true;
            return false;
        }

        private static void Move(Rigidbody2D body, float dt, List<Collider2D> colliders, List<Rect> statics)
        {
            if (body.isKinematic || UnderAnotherBody(body)) return;
            bool driven = false;
            foreach (WheelJoint2D joint in body.GetComponents<WheelJoint2D>())
                if (joint.enabled && body.grounded)
                {
                    body.velocity.x = -joint.motor.motorSpeed * Mathf.PI / 180f * WheelRadius;
                    driven = true;
                }
            if (body.grounded && !driven) body.velocity.x *= 0.98f;
            RigidbodyConstraints2D c = body.constraints;
            if ((c & RigidbodyConstraints2D.FreezePositionY) == 0) body.velocity.y -= Gravity * dt;
            if ((c & RigidbodyConstraints2D.FreezePositionX) != 0) body.velocity.x = 0;
            if ((c & RigidbodyConstraints2D.FreezePositionY) != 0) body.velocity.y = 0;
            Vector3 p = body.transform.position;
            body.transform.position = new Vector3(p.x + body.velocity.x * dt, p.y + body.velocity.y * dt, p.z);
            bool turns = !body.freezeRotation && (c & RigidbodyConstraints2D.FreezeRotation) == 0;
            if (turns) body.rotation += body.angularVelocity * dt;
            body.grounded = Rest(body, colliders, statics);
            if (body.grounded && turns)
            {
                body.angularVelocity *= 0.5f;
                body.rotation *= 0.98f;
            }
        }

        private static bool Within(Transform t, Transform root)
        {
            for (; t != null; t = t.parent) if (t == root) return true;
            return false;
        }

        /// <summary>Lifts a falling body out of any static box it sank into: true when it stands.</summary>
        private static bool Rest(Rigidbody2D body, List<Collider2D> colliders, List<Rect> statics)
        {
            if (body.velocity.y > 0) return false;
            float lift = 0;
            bool standing = false;
            foreach (Collider2D own in colliders)
            {
                if (!Within(own.transform, body.transform)) continue;
                Rect a = own.Box;
                foreach (Rect b in statics)
                {
                    if (Overlap(a, b) && a.y + a.height / 2 > b.y + b.height / 2)
                    {
                        standing = true;
                        lift = Math.Max(lift, b.yMax - a.y);
                    }
                }
            }
            if (!standing) return false;
            Vector3 p = body.transform.position;
            if (lift > 0.001f) body.transform.position = new Vector3(p.x, p.y + lift - 0.001f, p.z);
            body.velocity.y = 0;
            return true;
        }

        private static bool Overlap(Rect a, Rect b)
        {
            return a.xMin <= b.xMax && b.xMin <= a.xMax && a.yMin <= b.yMax && b.yMin <= a.yMax;
        }

        private static void Touching(List<Collider2D> colliders)
        {
            var now = new HashSet<(Collider2D, Collider2D)>();
            var owners = new Rigidbody2D[colliders.Count];
            var boxes = new Rect[colliders.Count];
            for (int i = 0; i < colliders.Count; i++)
            {
                owners[i] = colliders[i].Body;
                boxes[i] = colliders[i].Box;
            }
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if (owners[i] == owners[j] || (owners[i] == null && owners[j] == null)) continue;
                    if (Overlap(boxes[i], boxes[j])) now.Add((colliders[i], colliders[j]));
                }
            foreach (var pair in now) Tell(pair, contacts.Contains(pair) ? "OnCollisionStay2D" : "OnCollisionEnter2D");
            foreach (var pair in contacts)
                if (!now.Contains(pair) && !pair.Item1.destroyed && !pair.Item2.destroyed) Tell(pair, "OnCollisionExit2D");
            contacts = now;
        }

        private static void Tell((Collider2D, Collider2D) pair, string message)
        {
            Notify(pair.Item1, pair.Item2, message);
            Notify(pair.Item2, pair.Item1, message);
        }

        private static void Notify(Collider2D self, Collider2D other, string message)
        {
            if (self.destroyed || other.destroyed || !self.enabled || !other.enabled) return;
            var collision = new Collision2D { collider = other, rigidbody = other.Body };
            var targets = new List<GameObject> { self.gameObject };
            Rigidbody2D body = self.Body;
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            foreach (GameObject g in targets)
                foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>())
                    if (b.enabled && b.awoken && g.activeInHierarchy) Host.Send(b, message, collision);
        }
    }
}
