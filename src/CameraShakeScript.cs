using UnityEngine;

public class CameraShakeScript : MonoBehaviour {

    public float shakeMagnitude = 0.005f, shakeTime = 0.5f;
    public Camera mainCamera;
    Vector3 cameraInitialPosition;

    /// <summary>
    /// Stores the camera position before shaking, then calls Shake every 0.005 s; after shakeTime
    /// the repeat is cancelled and the camera goes back to the stored position.
    /// </summary>
    public void ShakeIt(){
        cameraInitialPosition = mainCamera.transform.position;
        InvokeRepeating("Shake", 0, 0.005f);
        Invoke("StopShaking", shakeTime);
    }

    void StopShaking() {
        CancelInvoke("Shake");
        mainCamera.transform.position = cameraInitialPosition;
    }

    void Shake() {
        // Offset is uniform in [-shakeMagnitude, +shakeMagnitude]; e.g. Random.value 0.75 with
        // magnitude 0.005 gives +0.0025.
        float x = Random.value * shakeMagnitude * 2 - shakeMagnitude;
        float y = Random.value * shakeMagnitude * 2 - shakeMagnitude;
        // The offset is added to the current position, not the stored start, so repeated calls
        // accumulate.
        Vector3 cameraDestinationPosition = mainCamera.transform.position;
        cameraDestinationPosition.x += x;
        cameraDestinationPosition.y += y;
        mainCamera.transform.position = cameraDestinationPosition;
    }
}
