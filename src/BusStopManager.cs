/*
 * Plays an intro cutscene at the bus stop, then waits for a tap to open the map scene. Script
 * fades transitionPanel out, shows the cat, ramps the bus sound up, shows the bus, hides the cat
 * and ramps the sound down. It then pans and zooms the camera to cameraDestinationPoint, and only
 * after that sets busStopInteractable. Update raycasts touches, and left clicks when pcBuild is
 * set; any collider hit starts LoadMap, which fades the panel back in and loads the map scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using static PlayerConfigManager;
using UnityEngine.SceneManagement;
using static Constants;

public class BusStopManager : MonoBehaviour
{
    public bool pcBuild = false;
    public Image transitionPanel;
    public GameObject bus;
    public GameObject cat;
    public Transform cameraDestinationPoint;
    public bool busStopInteractable;
    public AudioSource soundFxAudioSource;

    public AudioClip tapAudioClip;
    public AudioClip busAudioClip;
    void Start()
    {
        PlayerConfigManager.Initialize();

        if (IsSoundOn())
        {
            soundFxAudioSource.volume = 1f;
        }

        soundFxAudioSource = GetComponent<AudioSource>();
        StartCoroutine(Script());
    }

    void Update()
    {
        if (busStopInteractable)
        {
            // Any collider under the touch counts. Clearing busStopInteractable stops a second
            // LoadMap from starting on later frames.
            if (Input.touches.Length > 0)
            {
                Vector2 pos = Input.touches[0].position;
                RaycastHit2D hitInformation = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(pos), Vector2.zero);
                if (hitInformation.collider != null)
                {
                    soundFxAudioSource.clip = tapAudioClip;
                    soundFxAudioSource.Play();
                    busStopInteractable = false;
                    StartCoroutine(LoadMap());
                }
            }

            if (pcBuild && Input.GetMouseButtonDown(0))
            {
                Vector2 pos = Input.mousePosition;
                RaycastHit2D hitInformation = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(pos), Vector2.zero);
                if (hitInformation.collider != null)
                {
                    soundFxAudioSource.clip = tapAudioClip;
                    soundFxAudioSource.Play();
                    busStopInteractable = false;
                    StartCoroutine(LoadMap());
                }
            }
        }
    }

    IEnumerator Script()
    {
        Color aux = transitionPanel.color;
        // Alpha steps from 1.0 down to 0.0 in 11 steps 0.05 s apart, about half a second.
        for (int i = 10; i >= 0; i--)
        {
            transitionPanel.color = new Color(aux.r, aux.g, aux.b, i / 10.0f);
            yield return new WaitForSeconds(0.05f);
        }

        yield return new WaitForSeconds(1f);
        cat.SetActive(true);
        yield return new WaitForSeconds(2f);

        float volume = 0;

        if (PlayerConfigManager.IsSoundOn())
        {
            soundFxAudioSource.clip = busAudioClip;
            soundFxAudioSource.Play();
            // Volume rises from 0 to 0.5 in five 0.1 steps over 0.5 s; the second loop lowers it
            // back to about 0. With sound off, a 1 second wait replaces each ramp.
            for (int i = 0; i < 5; i++)
            {
                volume += 0.1f;
                soundFxAudioSource.volume = volume;
                yield return new WaitForSeconds(0.1f);
            }
        }
        else
        {
            yield return new WaitForSeconds(1f);
        }
        
        bus.SetActive(true);
        yield return new WaitForSeconds(1f);
        cat.SetActive(false);
        
        if (PlayerConfigManager.IsSoundOn())
        {
            for (int i = 0; i < 5; i++)
            {
                volume -= 0.1f;
                soundFxAudioSource.volume = volume;
                yield return new WaitForSeconds(0.1f);
            }
        }
        else
        {
            yield return new WaitForSeconds(1f);
        }
        
        yield return new WaitForSeconds(1f);
        Camera camera = Camera.main;
        float startOrthographicSize = camera.orthographicSize;
        float finalOrthographicSize = 2.27f;
        float zoom_out_time = 1f;
        float beginTime = Time.time;
        Vector3 startPosition = camera.transform.position;
        Vector3 endPosition = cameraDestinationPoint.position;

        float interpolation_value = 0;
        // interpolation_value is elapsed time over zoom_out_time, so the camera reaches size 2.27
        // and the target position after 1 second. Mathf.Lerp and Vector3.Lerp clamp t at 1, so the
        // last pass lands exactly on the target.
        while (interpolation_value <= 1)
        {
            interpolation_value = (Time.time - beginTime) / zoom_out_time;
            camera.orthographicSize = Mathf.Lerp(startOrthographicSize, finalOrthographicSize, interpolation_value);
            camera.transform.position = Vector3.Lerp(startPosition, endPosition, interpolation_value);
            yield return new WaitForEndOfFrame();
        }
        // Taps are ignored until the camera move is done.
        busStopInteractable = true;
    }

    IEnumerator LoadMap()
    {
        Color aux = transitionPanel.color;
        // The reverse of the fade in Script: alpha rises from 0 to 1 in 11 steps before the scene
        // loads.
        for (int i = 0; i <= 10; i++)
        {
            transitionPanel.color = new Color(aux.r, aux.g, aux.b, i / 10.0f);
            yield return new WaitForSeconds(0.05f);
        }
        SceneManager.LoadScene(MAP_SCENE_INDEX);
    }
}
