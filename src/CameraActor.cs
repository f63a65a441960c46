using UnityEngine;
using System.Collections;

/// <summary>
/// Follows Fran inside minBounds and maxBounds. It also sorts every GameObject into an active or an
/// inactive list, and it broadcasts OnCameraEnter or OnCameraExit only when an object first appears
/// or crosses the scan border.
/// </summary>
[RequireComponent(typeof(Camera))]
public class CameraActor : MonoBehaviour {
    Camera cam;
    /// <summary>
    /// World units per screen pixel, taking the view as 144 pixels high. orthographicSize is half
    /// the view height, so a size of 4.5 gives 9/144 = 0.0625.
    /// </summary>
    public static float pixelSize;

    [SerializeField]
    float cameraSpeed;

    FranActor player;

    [Header("Camera Bounds")]
    // Absolute world bounds of the camera.
    [SerializeField] public Vector2 minBounds;
    [SerializeField] public Vector2 maxBounds;

    // Margins inside the view beyond which the camera scrolls
    // to follow Fran.
    [SerializeField] public Vector2 scrollBorder;

    // Limits that the camera will broadcast messages when an
    // object crosses relative to the camera view.
    [SerializeField] public Vector2 scanBorder;

    ArrayList activeObjects = new ArrayList();
    ArrayList inactiveObjects = new ArrayList();

    /// <summary>
    /// Objects are sorted here so that anything already near the view gets its first message before
    /// the first Update.
    /// </summary>
    void Awake() {
        // allow retrieval of self (the camera)
        cam = this.GetComponent<Camera>();

        // set pixel height and width boundaries
        pixelSize = cam.orthographicSize*2/144;

        // allow retrieval of Fran
        player = FindObjectOfType<FranActor>();

        // Broadcast messages for points that appear already in frame
        foreach (GameObject obj in FindObjectsOfType<GameObject>())
            CheckObjectInCamera(obj);

    }

    /// <summary>
    /// viewRect is the half-extent of the view shrunk by scrollBorder. When Fran leaves it, the
    /// camera moves so that Fran sits on that edge, clamped to the bounds. All four checks use the
    /// position read before any move this frame.
    /// </summary>
    void Update() {
        // Calculate size of Camera Rect
        Vector2 viewRect = new Vector2(
                cam.orthographicSize*cam.aspect - scrollBorder.x,
                cam.orthographicSize - scrollBorder.y
        );

        // Get only the x and y of Camera's position
        Vector2 position = (Vector2)transform.position;

        // row checks to see if Fran is within the camera boundaries
        if (player.transform.position.x < position.x - viewRect.x)
            transform.position = new Vector3(
                    Mathf.Max(minBounds.x, player.transform.position.x + viewRect.x),
                    transform.position.y,
                    transform.position.z);
        if (player.transform.position.x > position.x + viewRect.x)
            transform.position = new Vector3(
                    Mathf.Min(maxBounds.x, player.transform.position.x - viewRect.x),
                    transform.position.y,
                    transform.position.z);
        if (player.transform.position.y < position.y - viewRect.y)
            transform.position = new Vector3(
                    transform.position.x,
                    Mathf.Max(minBounds.y, player.transform.position.y + viewRect.y),
                    transform.position.z);
        if (player.transform.position.y > position.y + viewRect.y)
            transform.position = new Vector3(
                    transform.position.x,
                    Mathf.Min(maxBounds.y, player.transform.position.y - viewRect.y),
                    transform.position.z);

        // Every GameObject in the scene is scanned each frame, so the cost grows with the number
        // of objects.
        foreach (GameObject obj in FindObjectsOfType<GameObject>())
            CheckObjectInCamera(obj);
    }

    /// <summary>
    /// An object is inside when both offsets are within the half-extent plus scanBorder, and the
    /// boundary itself counts as inside. A message is sent only on first sight or on a change of
    /// list, so no object gets the same message twice in a row.
    /// </summary>
    void CheckObjectInCamera(GameObject obj) {
        float cx = cam.orthographicSize * cam.aspect;
        float cy = cam.orthographicSize;
        Vector3 offset = transform.position - obj.transform.position;

        // This object has not been categorized. Place it in either the
        // active list, or the inactive list.
        if (!activeObjects.Contains(obj) && !inactiveObjects.Contains(obj)) {
            // broadcast that camera exited from object
            if (Mathf.Abs(offset.x) > cx + scanBorder.x ||
                Mathf.Abs(offset.y) > cy + scanBorder.y) {
                obj.BroadcastMessage("OnCameraExit", SendMessageOptions.DontRequireReceiver);
                // An object first seen outside the region still gets one OnCameraExit.
                inactiveObjects.Add(obj);
            }

            // broadcast that camera has entered near object
            if (Mathf.Abs(offset.x) <= cx + scanBorder.x &&
                Mathf.Abs(offset.y) <= cy + scanBorder.y) {
                obj.BroadcastMessage("OnCameraEnter", SendMessageOptions.DontRequireReceiver);
                activeObjects.Add(obj);
            }
        }

        // This object has been categorized. Log it in the new list if it
        // changes categories.
        else {

            // broadcast that camera exited from object
            if (activeObjects.Contains(obj)) {
                if (Mathf.Abs(offset.x) > cx + scanBorder.x ||
                    Mathf.Abs(offset.y) > cy + scanBorder.y) {
                    obj.BroadcastMessage("OnCameraExit", SendMessageOptions.DontRequireReceiver);
                    activeObjects.Remove(obj);
                    inactiveObjects.Add(obj);
                }
            }

            // broadcast that camera has entered near object
            if (inactiveObjects.Contains(obj)) {
                // The enter and exit conditions are complementary, so an object moved to inactive
                // just above cannot come back in the same call.
                if (Mathf.Abs(offset.x) <= cx + scanBorder.x &&
                        Mathf.Abs(offset.y) <= cy + scanBorder.y) {
                    obj.BroadcastMessage("OnCameraEnter", SendMessageOptions.DontRequireReceiver);
                    inactiveObjects.Remove(obj);
                    activeObjects.Add(obj);
                }
            }
        }
    }

    // Draws a gizmo representing the movement bounds of the
    // camera and the regions in which the camera scrolls to follow
    // Fran and broadcasts messages to objects.
    void OnDrawGizmos() {
        // The camera is fetched here because gizmos are drawn in the editor, where Awake has not
        // run.
        Camera cam = this.GetComponent<Camera>();
        // This is the full view size rather than half of it, so the borders are doubled below.
        Vector2 viewRect = new Vector2(
                cam.orthographicSize * cam.aspect,
                cam.orthographicSize
        ) * 2;
        Vector2 position = (Vector2)transform.position;

        // purple gizmo showing min and max bounds of camera
        Gizmos.color = new Color32(192, 64, 192, 128);
        Vector2 boundsCenter = minBounds + (maxBounds - minBounds) * 0.5f;
        // The bounds limit the camera center, so the box grows by one whole view.
        Vector2 boundsSize = maxBounds - minBounds + viewRect;
        Gizmos.DrawWireCube(boundsCenter, boundsSize);

        // light grey gizmo showing the scrolling region
        Gizmos.color = new Color32(192, 192, 192, 64);
        Gizmos.DrawWireCube(position, viewRect - scrollBorder*2);

        // light grey gizmo showing the broadcast region
        Gizmos.DrawWireCube(position, viewRect + scanBorder*2);
    }
}
