// Stand-in for Unity's 2D physics: bodies, box colliders, contacts and rays, plainly.
using System.Collections.Generic;

namespace UnityEngine {
    public enum ForceMode2D { Force, Impulse }
    public enum RigidbodyConstraints2D { None = 0 }

    // Mass 1.
    public class Rigidbody2D : Component {
        public Vector2 velocity;
        public bool isKinematic;
        public RigidbodyConstraints2D constraints;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) {
            velocity += mode == ForceMode2D.Impulse ? force : force * Time.fixedDeltaTime;
        }
    }

    public class Collider2D : Behaviour {
        public Vector2 offset;
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D {
        public Vector2 size = new Vector2(1, 1);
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

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) {
            return new RaycastHit2D();
        }
    }

    // "Default" is 0; each new name takes the next free layer from 8.
    public static class LayerMask {
        static readonly List<string> names = new List<string>();

        public static int NameToLayer(string layerName) {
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
