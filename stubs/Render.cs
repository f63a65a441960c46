// Stand-in for Unity: cameras, sprites and UI. They keep their values; nothing is drawn.
using System.Linq;

namespace UnityEngine {
    public class Camera : Behaviour {
        public float orthographicSize = 5;
        public Rect rect = new Rect(0, 0, 1, 1);

        public float aspect { get { return Screen.width * rect.width / (Screen.height * rect.height); } }

        // The first camera tagged MainCamera.
        public static Camera main {
            get { return FindObjectsOfType<Camera>().FirstOrDefault(cam => cam.tag == "MainCamera"); }
        }
    }

    // A blank placeholder of a size in units.
    public class Sprite : Object {
        readonly Vector2 size;

        public Sprite(float width = 1, float height = 1) { size = new Vector2(width, height); }

        public Bounds bounds { get { return new Bounds(Vector2.zero, size); } }
    }

    public class SpriteRenderer : Behaviour {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);

        // Centred on the object, the sprite's size.
        public Bounds bounds {
            get { return new Bounds(transform.position, sprite != null ? sprite.bounds.size : new Vector3()); }
        }
    }
}

namespace UnityEngine.UI {
    public class Text : Behaviour {
        public string text;
    }

    public class Image : Behaviour {
        public enum Type { Simple, Tiled }

        public Type type;
        public Sprite sprite;
    }
}
