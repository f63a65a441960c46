using UnityEngine;

public class PixelPerfectMover : MonoBehaviour
{
    // This is how many unity units a single pixel is.
    public static float pixelSize;

    void Awake()
    {
        // Orthographic size is half the view height, so size 5 on 1080 rows gives about 0.00926
        // units per pixel.
        pixelSize = Camera.main.orthographicSize * 2f / Screen.height;
    }

    /// <summary>
    /// Snaps x and y to whole pixels, and z to whole units, each frame.
    /// </summary>
    void Update()
    {
        // The following works because the sprites will end up being rounded down
        // when translated to a render texture. Since our camera has no smoothing/drag
        // this is perfectly pixel perfect.
        this.transform.position = new Vector3(
            Mathf.RoundToInt(this.transform.position.x / pixelSize) * pixelSize,
            Mathf.RoundToInt(this.transform.position.y / pixelSize) * pixelSize,
            Mathf.RoundToInt(this.transform.position.z)
        );
    }
}
