using System.Collections;
using UnityEngine;

/// <summary>
/// On the main camera: keeps the scene's starting view, glides to a fixed view with panning off and
/// back to the starting view, where panning turns on again.
/// </summary>
public class PanAndZoom : MonoBehaviour
{
    Camera cam;
    Vector3 startPosition;
    float startOrthographicSize;

    void Start()
    {
        cam = GetComponent<Camera>();
        startPosition = cam.transform.position;
        startOrthographicSize = cam.orthographicSize;
    }

    public void FixCameraTo(float orthographicSize, Vector2 position)
    {
        Pan.enabled = false;
        StartCoroutine(Glide(orthographicSize, new Vector3(position.x, position.y, cam.transform.position.z), false));
    }

    public void BackToNormal()
    {
        StartCoroutine(Glide(startOrthographicSize, startPosition, true));
    }

    IEnumerator Glide(float finalOrthographicSize, Vector3 endPosition, bool panAfterwards)
    {
        float startSize = cam.orthographicSize;
        Vector3 beginPosition = cam.transform.position;
        float glideTime = 1f;
        float beginTime = Time.time;

        float interpolationValue = 0.0f;
        while (interpolationValue <= 1.0f)
        {
            interpolationValue = (Time.time - beginTime) / glideTime;
            cam.orthographicSize = Mathf.Lerp(startSize, finalOrthographicSize, interpolationValue);
            cam.transform.position = Vector3.Lerp(beginPosition, endPosition, interpolationValue);
            yield return new WaitForEndOfFrame();
        }

        if (panAfterwards)
            Pan.enabled = true;
    }
}
