// Stand-in for Unity's 2D physics: bodies, box colliders, contacts and rays, plainly.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public enum ForceMode2D { Force, Impulse }
    public enum RigidbodyConstraints2D { None = 0 }

    // Mass 1.
    public class Rigidbody2D : Component {
        public Vector2 velocity;
        public bool isKinematic;
        /// <summary>
        /// This stub's Step never reads constraints, unlike Unity, which freezes the position or
        /// rotation axes they name.
        /// </summary>
        public RigidbodyConstraints2D constraints;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) {
            // Velocity changes at once here, whereas Unity gathers forces and applies them to the
            // velocity during the next physics step.
            velocity += mode == ForceMode2D.Impulse ? force : force * Time.fixedDeltaTime;
        }
    }

    public class Collider2D : Behaviour {
        public Vector2 offset;
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D {
        public Vector2 size = new Vector2(1, 1);

        internal Vector2 center { get { return (Vector2)transform.position + offset; } }
    }

    public struct ContactPoint2D {
        public Vector2 normal;
    }

    public class Collision2D {
        public GameObject gameObject;
        public ContactPoint2D[] contacts;
    }

    public struct RaycastHit2D {
        public Collider2D collider;
    }

    public static class Physics2D {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        // The pairs in contact at the last step.
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        // The nearest box in the mask that the segment meets; a start inside or on a box hits.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) {
            RaycastHit2D hit = new RaycastHit2D();
            float nearest = float.MaxValue;
            Vector2 step = direction.normalized;
            foreach (BoxCollider2D box in Object.FindObjectsOfType<BoxCollider2D>()) {
                if (!box.enabled || (layerMask & 1 << box.gameObject.layer) == 0) continue;
                float enter = 0, exit = distance;
                Vector2 min = box.center - box.size * 0.5f, max = box.center + box.size * 0.5f;
                if (Slab(origin.x, step.x, min.x, max.x, ref enter, ref exit) &&
                        Slab(origin.y, step.y, min.y, max.y, ref enter, ref exit) && enter < nearest) {
                    nearest = enter;
                    hit.collider = box;
                }
            }
            return hit;
        }

        static bool Slab(float origin, float step, float min, float max, ref float enter, ref float exit) {
            if (step == 0) return origin >= min && origin <= max;
            float near = (min - origin) / step, far = (max - origin) / step;
            enter = Math.Max(enter, Math.Min(near, far));
            exit = Math.Min(exit, Math.Max(near, far));
            return enter <= exit;
        }

        // Gravity and moves, then the contacts of box pairs with their messages.
        internal static void Step() {
            // A kinematic body is not moved here at all, unlike Unity, which still moves it by its
            // velocity while ignoring gravity.
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
                if (!body.isKinematic) {
                    body.velocity += gravity * Time.fixedDeltaTime;
                    body.transform.position += (Vector3)(body.velocity * Time.fixedDeltaTime);
                }

            BoxCollider2D[] boxes = Object.FindObjectsOfType<BoxCollider2D>().Where(box => box.enabled).ToArray();
            Rigidbody2D[] bodies = boxes.Select(box => box.GetComponent<Rigidbody2D>()).ToArray();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            List<Action> messages = new List<Action>();
            for (int i = 0; i < boxes.Length; i++)
                for (int j = i + 1; j < boxes.Length; j++) {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    Rigidbody2D bodyA = bodies[i], bodyB = bodies[j];
                    if (a.gameObject == b.gameObject || (bodyA == null && bodyB == null)) continue;
                    Vector2 apart = a.center - b.center;
                    Vector2 overlap = (a.size + b.size) * 0.5f - new Vector2(Math.Abs(apart.x), Math.Abs(apart.y));
                    if (overlap.x < -0.01f || overlap.y < -0.01f) continue;

                    // The axis of least overlap
                    Vector2 normal = overlap.x < overlap.y ? new Vector2(apart.x < 0 ? -1 : 1, 0) : new Vector2(0, apart.y < 0 ? -1 : 1);
                    float depth = Math.Min(overlap.x, overlap.y);
                    now.Add((a, b));
                    bool entered = !touching.Contains((a, b));
                    if (!a.isTrigger && !b.isTrigger) {
                        PushOut(bodyA, bodyB, normal, depth);
                        PushOut(bodyB, bodyA, -normal, depth);
                        if (entered) messages.Add(() => Collide("OnCollisionEnter2D", a, b, normal));
                    } else {
                        string name = entered ? "OnTriggerEnter2D" : "OnTriggerStay2D";
                        messages.Add(() => {
                            Engine.Send(a.gameObject, name, new object[] { b });
                            Engine.Send(b.gameObject, name, new object[] { a });
                        });
                    }
                }
            // Only solid pairs get an exit message, and no stay message for them is ever sent
            // here, unlike Unity, which also sends OnCollisionStay2D each step and OnTriggerExit2D
            // when a trigger pair parts.
            foreach (var pair in touching)
                if (!now.Contains(pair) && !pair.Item1.isTrigger && !pair.Item2.isTrigger)
                    messages.Add(() => Collide("OnCollisionExit2D", pair.Item1, pair.Item2, null));
            touching = now;
            foreach (Action message in messages) message();
        }

        // A moving body is pushed out of a collider that has no body; resting on top stops it.
        static void PushOut(Rigidbody2D body, Rigidbody2D other, Vector2 normal, float depth) {
            if (body == null || other != null || body.isKinematic) return;
            if (depth > 0) body.transform.position += (Vector3)(normal * depth);
            if (normal.x != 0 || normal == Vector2.up) body.velocity.x = 0;
            if (normal.y != 0) body.velocity.y = 0;
        }

        // As in Unity, an exit has no contacts.
        static void Collide(string name, BoxCollider2D a, BoxCollider2D b, Vector2? normal) {
            Engine.Send(a.gameObject, name, new object[] { new Collision2D { gameObject = b.gameObject, contacts = Contacts(normal) } });
            Engine.Send(b.gameObject, name, new object[] { new Collision2D { gameObject = a.gameObject, contacts = Contacts(-normal) } });
        }

        static ContactPoint2D[] Contacts(Vector2? normal) {
            return normal == null ? new ContactPoint2D[0] : new[] { new ContactPoint2D { normal = normal.Value } };
        }
    }

    // "Default" is 0; each new name takes the next free layer from 8.
    public static class LayerMask {
        static readonly List<string> names = new List<string>();

        public static int NameToLayer(string layerName) {
            // An unknown name gets a new layer here, unlike Unity, which returns -1 for a layer
            // name the project does not define.
            if (layerName == "Default") return 0;
            if (!names.Contains(layerName)) names.Add(layerName);
            return 8 + names.IndexOf(layerName);
        }

        public static int GetMask(params string[] layerNames) {
            int mask = 0;
            foreach (string layerName in layerNames) mask |= 1 << NameToLayer(layerName);
            return mask;
        }
    }
}
