using UnityEngine;

public class CustomCamera : MonoBehaviour
{
    public CustomCamera()
    {
    }

    // Use this for initialization
    void Start()
    {
        GL.Clear(false, true, new Color(0.0f, 0.0f, 0.0f));

        // The aspect ratio we want to use
        float targetaspect = 0.5625f;

        // The current aspect ratio of the screen
        float windowaspect = (float)Screen.width / (float)Screen.height;

        // Ratio of the current aspect to the target aspect
        float convertaspect = windowaspect / targetaspect;

        // Getting the camera atached to this script
        Camera cam = GetComponent<Camera>();

        // Example: 1080×2400 gives 0.45 / 0.5625 = 0.8, so the height is 0.8 with 0.1 bars above
        // and below.
        if (convertaspect < 1f) { //test for ratio
            //Shrinking the height and centering it vertically

            Rect rect = cam.rect;

            rect.width = 1f;
            rect.height = convertaspect;
            rect.x = 0;
            rect.y = (1f - convertaspect) / 2f;
            cam.rect = rect;
        } else {
            // Example: 1536×2048 gives 1.333, so the width is 0.75 with 0.125 bars on each side.
            float scalewidth = 1f / convertaspect;

            Rect rect = cam.rect;

            rect.width = scalewidth;
            rect.height = 1f;
            rect.x = (1f - scalewidth) / 2f;
            rect.y = 0;

            cam.rect = rect;
        }

    }

    // Update is called once per frame
    void Update()
    {
    }

}
