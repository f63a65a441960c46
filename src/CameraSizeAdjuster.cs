using UnityEngine;

// A script intended to correctly adjust the viewport of the camera component depending on screen ratio
// You should be able to use whatever fractional rendering you'd like as long as the in-game space can 
// scale perfectly with the fractional rendering for that resolution
[ExecuteInEditMode]
public class CameraSizeAdjuster : MonoBehaviour
{
    // You can change these at runtime to have a more dynamic viewport as long as the ratio is the same.
    // I.E. multiply the resolutions by a scalar and your framerate will most likely improve but everything
    // will appear smaller. You could have this driven by graphics settings in graphics settings
    [Header("Intended Viewport Resolution")]
    [SerializeField]
    int intendedWidth = 160;
    [SerializeField]
    int intendedHeight = 144;

    // How many unity units is each rendered pixel.
    [SerializeField]
    int pixelsPerUnit = 8;

    void Update()
    {
        // This basically is a 1.0 ratio of pixels to pixels so basically an identity matrix
        // However, if we wanted something blockier we would need to keep everything an even multiple of this value.
        float scaleFactor = Mathf.Min(Mathf.FloorToInt(Screen.height / intendedHeight), Mathf.FloorToInt(Screen.width / intendedWidth));

        Debug.Log(scaleFactor * intendedHeight);
        // Recalculate the viewport rect.
        Camera camera = GetComponent<Camera>();
        // If the screen is smaller than the intended size on either axis, scaleFactor is 0 and the
        // rect shrinks to zero size.
        Rect r = new Rect();
        // Example: at 1920x1080 the scale is 7, so width is 1120/1920 ≈ 0.583 with x ≈ 0.208, and
        // height is 1008/1080 ≈ 0.933 with y ≈ 0.033.
        r.width = scaleFactor * intendedWidth / Screen.width;
        r.x = (1f - r.width) / 2f;
        r.height = scaleFactor * intendedHeight / Screen.height;
        r.y = (1f - r.height) / 2f;
        Debug.Log(r);
        camera.rect = r;
    }
}
