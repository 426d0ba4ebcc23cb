// Stand-in for UnityEngine's physics: no forces but gravity, which brings a body down to the arena
// floor at height 0. Colliders count as spheres scaled by their transform; each step, overlapping
// pairs with a Rigidbody on one side send trigger or collision messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyConstraints
    {
        FreezeRotationX = 16,
        FreezeRotationZ = 64
    }

    public sealed class Rigidbody : Component
    {
        /// <summary>
        /// Unity freezes rotation on these axes; here the value is only stored.
        /// </summary>
        public RigidbodyConstraints constraints;
        public bool useGravity = true;
        internal float fallSpeed;

        public void MovePosition(Vector3 position)
        {
            transform.position = position;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;

        internal virtual float Radius => 0.5f;

        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
                    if (body)
                    {
                        return body;
                    }
                }
                return null;
            }
        }
    }

    public sealed class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override float Radius => radius;
    }

    public sealed class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;

        /// <summary>
        /// The height is ignored, so this capsule is a sphere of its radius, unlike Unity's
        /// capsule, which spans its height along its axis.
        /// </summary>
        internal override float Radius => radius;
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal override float Radius => Math.Max(size.x, Math.Max(size.y, size.z)) / 2;
    }

    public class Collision
    {
        internal Collision(Collider other)
        {
            collider = other;
            Rigidbody body = other.attachedRigidbody;
            gameObject = body ? body.gameObject : other.gameObject;
        }

        public Collider collider { get; }

        public GameObject gameObject { get; }
    }

    static class Physics
    {
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        internal static void Step()
        {
            var live = new List<(Collider c, Vector3 at, float radius, Rigidbody body)>();
            foreach (GameObject g in Engine.objects.ToArray())
            {
                if (!g.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in g.components)
                {
                    if (c is Rigidbody body && body.useGravity && body.transform.position.y > 0)
                    {
                        body.fallSpeed += 9.81f * Time.deltaTime;
                        Vector3 p = body.transform.position;
                        p.y = Math.Max(0, p.y - body.fallSpeed * Time.deltaTime);
                        body.transform.position = p;
                    }
                    else if (c is Rigidbody resting)
                    {
                        resting.fallSpeed = 0;
                    }
                    if (c is Collider col && col.enabled)
                    {
                        Vector3 s = col.transform.lossyScale;
                        float scale = Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
                        live.Add((col, col.transform.TransformPoint(col.center), col.Radius * scale, col.attachedRigidbody));
                    }
                }
            }
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    var a = live[i];
                    var b = live[j];
                    if (!a.body && !b.body || a.body && a.body == b.body
                        || Vector3.Distance(a.at, b.at) > a.radius + b.radius)
                    {
                        continue;
                    }
                    var pair = (a.c, b.c);
                    now.Add(pair);
                    bool trigger = a.c.isTrigger || b.c.isTrigger;
                    if (!contacts.Contains(pair))
                    {
                        Tell(pair, trigger ? "OnTriggerEnter" : "OnCollisionEnter");
                    }
                    else if (trigger)
                    {
                        Tell(pair, "OnTriggerStay");
                    }
                }
            }
            foreach (var pair in contacts)
            {
                // Exits are sent only for trigger pairs; Unity also sends OnCollisionStay and
                // OnCollisionExit, which this stub never raises.
                if (!now.Contains(pair) && (pair.Item1.isTrigger || pair.Item2.isTrigger))
                {
                    Tell(pair, "OnTriggerExit");
                }
            }
            contacts = now;
        }

        static void Tell((Collider a, Collider b) pair, string message)
        {
            Tell(pair.a, pair.b, message);
            Tell(pair.b, pair.a, message);
        }

        /// <summary>
        /// To the collider's object and to its Rigidbody's object.
        /// </summary>
        static void Tell(Collider self, Collider other, string message)
        {
            if (!self || !other)
            {
                return;
            }
            object arg = message == "OnCollisionEnter" ? new Collision(other) : other;
            Engine.SendAll(self.gameObject, message, arg);
            Rigidbody body = self.attachedRigidbody;
            if (body && body.gameObject != self.gameObject)
            {
                Engine.SendAll(body.gameObject, message, arg);
            }
        }
    }
}
