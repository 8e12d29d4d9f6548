/*
 * Sets the camera's perspective field of view from the screen's height-to-width ratio in Awake,
 * scaled by camSize.
 */
using UnityEngine;

public class CameraSize : MonoBehaviour
{
    private Camera _cam;
    public float camSize = 62;
    private float finalFildOfView;
    private float factor;
    private float width = 0;
    private float height = 0;

	// Use this for initialization
	void Awake ()
    {
        _cam = GetComponent<Camera>();
        width = Screen.width;
        height = Screen.height;
        factor = (height/ width);
        // Example with camSize 62: at 1920×1080 the factor is 0.5625 and the field of view is
        // 34.875; at 2400×1080 it is 0.45×1.1, giving 30.69.
        if (factor > 0.5f) {
            finalFildOfView = camSize * factor * 1f;
        }else {
            finalFildOfView = camSize * factor *1.1f;
        }
        _cam.fieldOfView = finalFildOfView;
    }
}
