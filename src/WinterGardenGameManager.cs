/*
 * Runs one winter garden level: on start it reads the saved audio settings and fades the screen
 * in, then Update routes taps according to gameState. Tapping the painter zooms the camera in and
 * enables the scratch minigame, and PaintFinished zooms back out. The level counts as done once
 * painterTask is set and packetAdded reaches Constants.PACKET_TO_ADD, whichever happens last.
 * Completion plays a walking cinematic, waits for a tap on the elevator to start the final zoom,
 * then waits for a tap on the exit, which fades out and loads the map scene. The options menu sets
 * pause, which suspends all tap handling until the menu is closed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WinterGardenGameManager : MonoBehaviour
{  
    public AudioSource backgroundAudioSource;
    public AudioSource soundFxAudioSource;
    public AudioSource tapFxAudioSource;
    public Image transitionPanel;

    public Button optionsButton;
    public Image optionsPanel;
    public Button musicButton;
    public Button soundButton;
    public Button closeButton;
    public Button backToTitleButton;
    /// <summary>
    /// While true, Update returns at once, so no tap is processed; coroutines that are already
    /// running keep going.
    /// </summary>
    public bool pause;

    /// <summary>
    /// Selects which tap handler Update calls. Minigame has no handler, so taps are ignored here
    /// until ZoomOutPainter sets another state.
    /// </summary>
    public enum GameState // Game States
    {
        Idle,
        Minigame,
        Elevator,
        Cinematic
    }
    
    /// <summary>
    /// When set, left mouse clicks are handled as taps in addition to touches.
    /// </summary>
    public bool pcBuild;

    public Transform cameraPainterPosition;
    public Transform cameraDefaultPosition;
    public Transform cameraTransitionPosition;
    public Transform cameraFinalPosition;

    /// <summary>
    /// Incremented once per PacketAddedToCart call and compared by exact equality in
    /// CheckLevelDone.
    /// </summary>
    private int packetAdded;

    public Animator painterAnimator, oldManAnimator;
    public GameObject elevator,cat;

    public bool levelCompleted;
    public GameState gameState;
    public ScratchManager scratchManager;
    /// <summary>
    /// Set when the painter minigame's zoom-out begins. It blocks restarting the minigame and is
    /// the second condition for level completion.
    /// </summary>
    public bool painterTask;
    

    void Start()
    {
        PlayerConfigManager.Initialize();
        // Overwrites the inspector values with this object's first two AudioSource components, so
        // the object must carry at least two or the indexing throws. Index 0 becomes music and
        // index 1 becomes effects.
        backgroundAudioSource = GetComponents<AudioSource>()[0];
        soundFxAudioSource = GetComponents<AudioSource>()[1];
        // Volumes are raised only when a setting is on; when it is off they keep their scene
        // values, and the music is not started here.
        if (PlayerConfigManager.IsMusicOn())
        {
            backgroundAudioSource.volume = 1f;
            backgroundAudioSource.Play();
        }

        if (PlayerConfigManager.IsSoundOn())
        {
            tapFxAudioSource.volume = 1f;
            soundFxAudioSource.volume = 1f;
        }

        // gameState becomes Idle right after the fade starts, so taps are accepted while the
        // screen is still fading in.
        StartCoroutine(FadeFromBlack());
        gameState = GameState.Idle;
    }

    void Update()
    {
        if (pause)
            return;
        
        if (gameState == GameState.Idle)
        {
            Idle();
        } else if (GameState.Elevator == gameState)
        {
            OpenElevator();
        } else if (GameState.Cinematic == gameState)
        {
            FinalTap();
        }
    }
    
    /// <summary>
    /// Moves the main camera over 0.5 s toward orthographic size 9.6 at cameraPainterPosition. The
    /// interpolation value is elapsed time divided by 0.5, so after 0.25 s both size and position
    /// are halfway. The loop exits once the value passes 1, and Lerp clamps it, so the last frame
    /// lands exactly on the target. After a further 0.5 s it enables scratchManager.
    /// </summary>
    IEnumerator ZoomOverPainter()
    {
        Camera camera = Camera.main;
        float startOrthographicSize = camera.orthographicSize;
        float finalOrthographicSize = 9.6f;
        float zoom_out_time = 0.5f;
        var beginTime = Time.time;
        Vector3 startPosition = camera.transform.position;
        
        float interpolation_value = 0;
        while (interpolation_value <= 1)
        {
            interpolation_value = (Time.time - beginTime) / zoom_out_time;
            camera.orthographicSize = Mathf.Lerp(startOrthographicSize, finalOrthographicSize, interpolation_value);
            camera.transform.position = Vector3.Lerp(startPosition, cameraPainterPosition.position, interpolation_value);
            // Yielding each frame lets Time.time advance between steps.
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(0.5f);
        
        scratchManager.enabled = true;
    }

    /// <summary>
    /// Mirrors ZoomOverPainter back to size 19 at cameraDefaultPosition, then chooses the next
    /// state.
    /// </summary>
    IEnumerator ZoomOutPainter()
    {
        // Set before the zoom, so the CheckLevelDone call below already sees the painter task as
        // done.
        painterTask = true;
        Camera camera = Camera.main;
        float startOrthographicSize = camera.orthographicSize;
        float finalOrthographicSize = 19;
        float zoom_out_time = 0.5f;
        var beginTime = Time.time;
        Vector3 startPosition = camera.transform.position;
        Vector3 endPosition = cameraDefaultPosition.position;
        
        float interpolation_value = 0;
        while (interpolation_value <= 1)
        {
            interpolation_value = (Time.time - beginTime) / zoom_out_time;
            camera.orthographicSize = Mathf.Lerp(startOrthographicSize, finalOrthographicSize, interpolation_value);
            camera.transform.position = Vector3.Lerp(startPosition, endPosition, interpolation_value);
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(0.5f);
        
        
        
        // Covers the case where every packet was added before the painter finished. Otherwise Pan
        // is re-enabled and control returns to Idle.
        if (CheckLevelDone())
        {
            StartCoroutine(Cinematic());
            gameState = GameState.Cinematic;
            Pan.enabled = false;
        }
        else
        {
            Pan.enabled = true;
            gameState = GameState.Idle;
        }
        
    }
    
    /// <summary>
    /// A zero-length 2D raycast at the tapped world point returns the collider under that point, if
    /// there is one. Only the first touch is examined.
    /// </summary>
    public void Idle()
    {
        if (Input.touches.Length != 0)
        {
            Vector2 touchPos = Input.touches[0].position;
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(touchPos), Vector2.zero);

            if (hit.collider != null)
            {
                // The painterTask check keeps the minigame from starting again once it has been
                // finished.
                if (hit.collider.tag == Constants.PAINTER_TAG && !painterTask)
                {
                    // The state changes before the coroutine starts, so Idle no longer runs from
                    // the next frame and a held touch cannot start another zoom.
                    gameState = GameState.Minigame;
                    Pan.enabled = false;
                    StartCoroutine(ZoomOverPainter());
                }
            }
        }
        
        //PC
        if (pcBuild && Input.GetMouseButtonDown(0))
        {
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);

            if (hit.collider != null)
            {
                if (hit.collider.tag == Constants.PAINTER_TAG && !painterTask)
                {
                    gameState = GameState.Minigame;
                    Pan.enabled = false;
                    StartCoroutine(ZoomOverPainter());
                }
            }
        }
    }

    /// <summary>
    /// Uses the same hit test as Idle, but for the elevator tag. A hit switches to Cinematic, so
    /// FinalTap handles taps from the next frame.
    /// </summary>
    public void OpenElevator()
    {
        //Mobile
        if (Input.touches.Length != 0)
        {
            Vector2 touchPos = Input.touches[0].position;
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(touchPos), Vector2.zero);

            if (hit.collider != null)
            {
                if (hit.collider.tag == Constants.ELEVATOR_TAG)
                {
                    Pan.enabled = false;
                    gameState = GameState.Cinematic;
                    StartCoroutine(FinalCinematic());
                }
            }
        }
        
        //PC
        if (pcBuild && Input.GetMouseButtonDown(0))
        {
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);

            if (hit.collider != null)
            {
                if (hit.collider.tag == Constants.ELEVATOR_TAG)
                {
                    Pan.enabled = false;
                    gameState = GameState.Cinematic;
                    StartCoroutine(FinalCinematic());
                }
            }
        }
    }

    /// <summary>
    /// Covers the case where the painter task was already done when the last packet arrives.
    /// </summary>
    public void PacketAddedToCart()
    {
        packetAdded ++;
        if (CheckLevelDone())
        {
            StartCoroutine(Cinematic());
            gameState = GameState.Cinematic;
            Pan.enabled = false;
        }
    }

    /// <summary>
    /// Pans the camera to cameraTransitionPosition over 0.5 s without changing its size. It then
    /// sets the animator flags in two stages 2 s apart, and after another 2 s re-enables Pan and
    /// enters Elevator. Callers set Cinematic first, so until then FinalTap is the handler that
    /// receives taps.
    /// </summary>
    IEnumerator Cinematic()
    {
        Camera camera = Camera.main;
        float zoom_out_time = 0.5f;
        var beginTime = Time.time;
        Vector3 startPosition = camera.transform.position;
        Vector3 endPosition = cameraTransitionPosition.position;
        
        float interpolation_value = 0;
        while (interpolation_value <= 1)
        {
            interpolation_value = (Time.time - beginTime) / zoom_out_time;
            camera.transform.position = Vector3.Lerp(startPosition, endPosition, interpolation_value);
            yield return new WaitForEndOfFrame();
        }
        
        oldManAnimator.SetBool("walk", true);
        painterAnimator.SetBool("walk", true);
        yield return new WaitForSeconds(2);
        oldManAnimator.SetBool("walk_elevator",true);
        painterAnimator.SetBool("walk_away",true);

        yield return new WaitForSeconds(2);
        Pan.enabled = true;
        gameState = GameState.Elevator;

        yield return null;
    }

    /// <summary>
    /// Makes the elevator sprite fully opaque and shows the cat. If sound is on, it plays the
    /// elevator's own AudioSource, then zooms to size 7 at cameraFinalPosition over 6 s. gameState
    /// stays Cinematic, so a later tap on the exit leads to ReturnToMap.
    /// </summary>
    IEnumerator FinalCinematic()
    {
        SpriteRenderer spriteRenderer = elevator.GetComponent<SpriteRenderer>();
        Color colorElevator = spriteRenderer.color;
        colorElevator.a = 1;
        spriteRenderer.color = colorElevator;
        cat.SetActive(true);
        if (PlayerConfigManager.IsSoundOn())
        {
            elevator.GetComponent<AudioSource>().Play();
        }
        
        Vector3 startPosition = Camera.main.transform.position;
        Vector3 endPosition = cameraFinalPosition.position;
        float startOrthographicSize = Camera.main.orthographicSize;
        float finalOrthographicSize = 7;
        float interpolation_value = 0;
        var beginTime = Time.time;
        float zoom_out_time = 6f;
        
        while (interpolation_value <= 1)
        {
            interpolation_value = (Time.time - beginTime) / zoom_out_time;
            Camera.main.orthographicSize = Mathf.Lerp(startOrthographicSize, finalOrthographicSize, interpolation_value);
            Camera.main.transform.position = Vector3.Lerp(startPosition, endPosition, interpolation_value);
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Raises the panel's alpha from 0 to 1 in 11 steps of 0.05 s (about 0.55 s), keeping its RGB
    /// values. Only then does it record completion and load the map scene.
    /// </summary>
    IEnumerator ReturnToMap()
    {
        var current = transitionPanel.color;
        for (int i = 0; i <= 10; i++)
        {
            transitionPanel.color = new Color(current.r, current.g, current.b, i / 10f);
            yield return new WaitForSeconds(0.05f);
        }
        
        GameManager.SetLevelCompleted(0);
        SceneManager.LoadScene(Constants.MAP_SCENE_INDEX);
    }

    public void FinalTap()
    {
        // levelCompleted is set on the first exit hit, so later taps cannot start ReturnToMap a
        // second time.
        if (Input.touches.Length != 0 && !levelCompleted)
        {
            Vector2 touchPos = Input.touches[0].position;
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(touchPos), Vector2.zero);

            if (hit.collider != null)
            {
                if (hit.collider.tag == Constants.EXIT_TAG)
                {
                    levelCompleted = true;
                    StartCoroutine(ReturnToMap());
                }
            }
        }
        
        //PC
        if (pcBuild && Input.GetMouseButtonDown(0) && !levelCompleted)
        {
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);

            if (hit.collider != null)
            {
                if (hit.collider.tag == Constants.EXIT_TAG)
                {
                    levelCompleted = true;
                    StartCoroutine(ReturnToMap());
                }
            }
        }
    }

    /// <summary>
    /// True only when the painter task is done and the packet count equals the target exactly.
    /// </summary>
    public bool CheckLevelDone()
    {
        return packetAdded == Constants.PACKET_TO_ADD && painterTask;
    }
    
    /// <summary>
    /// Starts the zoom-out, which sets painterTask and may complete the level, then destroys the
    /// GameObject that holds scratchManager.
    /// </summary>
    public void PaintFinished ()
    {
        scratchManager.enabled = true;
        StartCoroutine(ZoomOutPainter());
        Destroy(scratchManager.gameObject);
    }
    
    /// <summary>
    /// The reverse of the fade-out: alpha goes from 1 to 0 in 11 steps of 0.05 s.
    /// </summary>
    IEnumerator FadeFromBlack()
    {
        var current = transitionPanel.color;
        for (int i = 10; i >= 0; i--)
        {
            transitionPanel.color = new Color(current.r, current.g, current.b, i / 10f);
            yield return new WaitForSeconds(0.05f);
        }
    }
    
    /// <summary>
    /// Sets pause so Update stops handling taps, and turns back on the button interactivity and
    /// panel raycasting that HideOptionPanel switched off.
    /// </summary>
    public void AppearOptionMenu()
    {
        tapFxAudioSource.Play();
        pause = true;
        closeButton.gameObject.SetActive(true);
        musicButton.interactable = true;
        soundButton.interactable = true;
        backToTitleButton.interactable = true;
        optionsPanel.raycastTarget = true;
        optionsPanel.maskable = true;
        optionsButton.gameObject.SetActive(false);
        optionsPanel.gameObject.SetActive(true);

    }

    /// <summary>
    /// pause is cleared immediately, although the panel only closes after another second.
    /// </summary>
    public void HideOptionMenu()
    {
        tapFxAudioSource.Play();
        pause = false;
        StartCoroutine(HideOptionPanel());
    }
    private IEnumerator HideOptionPanel()
    {
        closeButton.gameObject.SetActive(false);
        musicButton.interactable = false;
        soundButton.interactable = false;
        backToTitleButton.interactable = false;
        // Starts each button's AnimatedEntry hide. The panel is deactivated and the options button
        // restored only after the 1 s wait below.
        musicButton.GetComponent<AnimatedEntry>().Hide();
        soundButton.GetComponent<AnimatedEntry>().Hide();
        backToTitleButton.GetComponent<AnimatedEntry>().Hide();
        yield return new WaitForSeconds(1f);
        optionsPanel.raycastTarget = false;
        optionsPanel.maskable = false;
        optionsPanel.gameObject.SetActive(false);
        optionsButton.gameObject.SetActive(true);
    }
    
    /// <summary>
    /// Toggles the stored setting, then sets both effect sources to volume 1 or 0 to match it.
    /// </summary>
    public void SoundFxTap()
    {
        tapFxAudioSource.Play();
        PlayerConfigManager.ToggleSounds();
        if (PlayerConfigManager.IsSoundOn())
        {
            tapFxAudioSource.volume = 1f;
            soundFxAudioSource.volume = 1f;
        }
        else
        {
            tapFxAudioSource.volume = 0;
            soundFxAudioSource.volume = 0f;
        }

    }

    /// <summary>
    /// Turning music off only sets the volume to 0, so the track keeps playing silently and is
    /// heard again when the volume returns to 1.
    /// </summary>
    public void MusicTap()
    {
        tapFxAudioSource.Play();
        PlayerConfigManager.ToggleMusic();
        // Music that was off at the start has not been played yet.
        if (PlayerConfigManager.IsMusicOn())
        {
            backgroundAudioSource.volume = 1f;
            if (!backgroundAudioSource.isPlaying)
                backgroundAudioSource.Play();
        }
        else
            backgroundAudioSource.volume = 0f;
    }

    public void ReturnMainMenuTap()
    {
        StartCoroutine(ReturnMainMenu());
        
    }
    
    /// <summary>
    /// The same fade-out as ReturnToMap, but it loads the main scene without recording level
    /// completion.
    /// </summary>
    IEnumerator ReturnMainMenu()
    {
        var current = transitionPanel.color;
        for (int i = 0; i <= 10; i++)
        {
            transitionPanel.color = new Color(current.r, current.g, current.b, i / 10f);
            yield return new WaitForSeconds(0.05f);
        }
        
        SceneManager.LoadScene(Constants.MAIN_SCENE_INDEX);
    }
}
