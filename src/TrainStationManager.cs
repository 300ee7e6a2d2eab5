using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Station scene: counts the finished events (the bandages, the suitcase); the cans then take the
/// camera to the exit, and a tap on the exit completes level 2.
/// </summary>
public class TrainStationManager : MonoBehaviour
{
    public Image transitionPanel;
    public BoxCollider2D exit;
    public int eventsCompleted;
    bool levelCompleted;

    void Start()
    {
        PlayerConfigManager.Initialize();
        StartCoroutine(FadeIn());
    }

    void Update()
    {
        // The exit's collider is off until the last interaction, so the raycast can't hit it before.
        if (!levelCompleted && Input.touches.Length > 0)
        {
            Vector2 touchPos = Input.touches[0].position;
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(touchPos), Vector2.zero);

            if (hit.collider != null && hit.collider.tag == Constants.EXIT_TAG)
            {
                levelCompleted = true;
                StartCoroutine(ReturnToMap());
            }
        }
    }

    public void EventCompleted()
    {
        eventsCompleted++;
    }

    public void SetUpLastInteraction()
    {
        eventsCompleted++;
        StartCoroutine(MoveCameraToExit());
    }

    IEnumerator MoveCameraToExit()
    {
        Camera camera = Camera.main;
        float startOrthographicSize = camera.orthographicSize;
        float move_time = 1f;
        var beginTime = Time.time;
        Vector3 startPosition = camera.transform.position;

        float interpolation_value = 0;
        while (interpolation_value <= 1)
        {
            interpolation_value = (Time.time - beginTime) / move_time;
            camera.orthographicSize = Mathf.Lerp(startOrthographicSize, Constants.STATION_CAMERA_ORTHOGRAPHIC_SIZE, interpolation_value);
            camera.transform.position = Vector3.Lerp(startPosition, Constants.STATION_CAMERA_FINAL_POSITION, interpolation_value);
            yield return new WaitForEndOfFrame();
        }

        exit.enabled = true;
    }

    IEnumerator FadeIn()
    {
        var current = transitionPanel.color;
        for (int i = 10; i >= 0; i--)
        {
            transitionPanel.color = new Color(current.r, current.g, current.b, i / 10f);
            yield return new WaitForSeconds(0.05f);
        }
    }

    IEnumerator ReturnToMap()
    {
        var current = transitionPanel.color;
        for (int i = 0; i <= 10; i++)
        {
            transitionPanel.color = new Color(current.r, current.g, current.b, i / 10f);
            yield return new WaitForSeconds(0.05f);
        }

        GameManager.SetLevelCompleted(2);
        SceneManager.LoadScene(Constants.MAP_SCENE_INDEX);
    }
}
