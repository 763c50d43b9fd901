// Stand-in for the game engine's physics (UnityEngine), plainly: box colliders as world-space boxes
// (rotation ignored), trigger enter/exit and collision enter messages once a frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal (Vector3 min, Vector3 max) Box()
        {
            Vector3 s = transform.lossyScale, c = transform.TransformPoint(center);
            Vector3 h = new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)) / 2;
            return (c - h, c + h);
        }
    }

    public class WheelCollider : Collider
    {
        public float suspensionDistance = 0.3f;
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Nothing in this stub moves an object by its velocity, unlike Unity, which moves a
        /// non-kinematic body by it each physics step.
        /// </summary>
        public Vector3 velocity;
        public bool isKinematic;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            var (amin, amax) = a.Box();
            var (bmin, bmax) = b.Box();
            return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
        }

        // Sends a message to the collider's object and, if another, to its rigidbody's object.
        static void Tell(Collider self, string message, object arg)
        {
            Engine.SendToObject(self.gameObject, message, arg);
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) Engine.SendToObject(rb.gameObject, message, arg);
        }

        internal static void Step()
        {
            var boxes = Engine.LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<BoxCollider>()).ToList();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    // Step never reads isKinematic, so two kinematic bodies still get
                    // OnCollisionEnter here, which Unity by default doesn't send.
                    if (ra == null && rb == null || ra != null && ra == rb || !Overlap(a, b)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    if (a.isTrigger || b.isTrigger) { Tell(a, "OnTriggerEnter", b); Tell(b, "OnTriggerEnter", a); }
                    else
                    {
                        Tell(a, "OnCollisionEnter", new Collision { collider = b });
                        Tell(b, "OnCollisionEnter", new Collision { collider = a });
                    }
                }
            // Only pairs with a trigger get an exit message; Unity also sends OnCollisionExit when
            // two solid colliders part.
            foreach (var (a, b) in touching.Where(p => !now.Contains(p)).ToList())
                if ((a.isTrigger || b.isTrigger) && a && b && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                { Tell(a, "OnTriggerExit", b); Tell(b, "OnTriggerExit", a); }
            touching = now;
        }
    }
}
