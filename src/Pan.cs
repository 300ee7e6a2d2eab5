using UnityEngine;

/// <summary>
/// On the main camera: a one-finger drag that starts on no collider moves the camera so the world
/// point under the finger stays under it. The scene managers switch it with the static enabled.
/// </summary>
public class Pan : MonoBehaviour
{
    public static new bool enabled;

    bool panning;
    Vector3 grabPoint;

    void Awake()
    {
        // Every scene starts with panning on, as MapElement resets its own static flag.
        enabled = true;
    }

    void Update()
    {
        if (!enabled || Input.touches.Length != 1)
        {
            panning = false;
            return;
        }

        Camera cam = Camera.main;
        Touch touch = Input.touches[0];
        Vector3 touchPoint = cam.ScreenToWorldPoint(touch.position);

        if (touch.phase == TouchPhase.Began)
        {
            panning = Physics2D.Raycast(touchPoint, Vector2.zero).collider == null;
            grabPoint = touchPoint;
        }
        else if (panning)
        {
            Vector3 offset = grabPoint - touchPoint;
            offset.z = 0;
            cam.transform.position += offset;
        }
    }
}
