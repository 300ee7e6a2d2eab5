/*
 * Runs the intro scene as a small state machine driven from Update. A tap or click on the window
 * opens it and moves the camera onto the cat. Pressing and moving over the cat pets it, and after
 * Constants.PETTING_TIME the cat jumps. The player then drags and drops the cat, and it falls and
 * jumps again until the jump count reaches Constants.NUMBER_OF_CAT_JUMPS and the bus stop scene
 * loads. Input handlers set gameState to Transition before starting a coroutine, so Update ignores
 * input until a coroutine or CatEndJump moves the state on. cameraPointIndex and catFallIndex
 * advance as these steps happen, so the arrays must be ordered to match them.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class IntroManager : MonoBehaviour
{
    /// <summary>
    /// Dragged directly by transform while grabbed, then given a Rigidbody2D on release so gravity
    /// pulls it down until CheckCatFall removes it again.
    /// </summary>
    public GameObject cat;

    /// <summary>
    /// Start overwrites backgroundAudioSource and soundFxAudioSource with the first two AudioSource
    /// components on this object, while tapFxAudioSource keeps whatever was assigned.
    /// </summary>
    public AudioSource backgroundAudioSource;
    public AudioSource soundFxAudioSource;
    public AudioSource tapFxAudioSource;

    /// <summary>
    /// Only its alpha is animated: 1 is fully covered, 0 is clear, and the fades step it in tenths.
    /// </summary>
    public Image transitionPanel;

    public Button optionsButton;
    public Image optionsPanel;
    public Button musicButton;
    public Button soundButton;
    public Button closeButton;
    public Button backToTitleButton;

    /// <summary>
    /// Set while the options menu is open, so Update skips all state handling and no input reaches
    /// the game.
    /// </summary>
    public bool pause;

    /// <summary>
    /// ZoomOutAndZoomOverCat consumes two entries and each ZoomOut one, while LoadNewLevel reads
    /// the current entry without advancing, so the array needs enough points for every step taken.
    /// </summary>
    public int cameraPointIndex;
    public Transform [] cameraPoints;

    public GameState gameState;

    public bool petting;
    /// <summary>
    /// Time.time when petting began, compared against Constants.PETTING_TIME to decide when the cat
    /// jumps.
    /// </summary>
    float pettingStartTime;
    /// <summary>
    /// Kept so a new mouse press can stop the previous PettingCheck before starting another.
    /// </summary>
    IEnumerator pettingCheckCoroutine;
    /// <summary>
    /// Pointer position from the last sample; if the next sample is exactly equal, the pointer is
    /// treated as having stopped and petting ends.
    /// </summary>
    Vector2 lastPettingPosition;

    public bool dragging;
    public Vector2 lastDragPosition;
    public Vector2 newDragPosition;
    public float dragSpeed;
    public Vector3 dragBaseOffset;

    /// <summary>
    /// Incremented by each CatJump; its value picks the animator bool, so the first jump sets
    /// "jump1", the second "jump2", and so on.
    /// </summary>
    public int catJumps;
    /// <summary>
    /// When the falling cat's y reaches this transform's y, the fall is over.
    /// </summary>
    public Transform downBoundary;
    /// <summary>
    /// Where the cat is put back whenever petting is cancelled.
    /// </summary>
    public Transform catDefaultTransform;

    /// <summary>
    /// Set to full alpha when opened, and its BoxCollider2D is switched off so the window cannot be
    /// hit a second time.
    /// </summary>
    public SpriteRenderer windowsSpriteRenderer;
    public AudioClip fusaClip;
    public AudioClip windowsOpenClip;

    public Animator catAnimator;

    /// <summary>
    /// Each completed fall teleports the cat to catFallPoints[catFallIndex] and then advances, so
    /// one entry is consumed per drop.
    /// </summary>
    public int catFallIndex;
    public Transform [] catFallPoints;

    /// <summary>
    /// Enables the mouse input paths, which run in addition to the touch paths in the same frame.
    /// </summary>
    public bool pcBuild;

    /// <summary>
    /// Hint objects, shown and hidden as each step of the intro starts or is completed.
    /// </summary>
    public GameObject firstInteraction;
    public GameObject secondInteraction;
    public GameObject thirdInteraction;
    public GameObject fourthInteraction;

    /// <summary>
    /// One-shot flags so each camera-position hint in CatHiding is shown once, and the second only
    /// after the first.
    /// </summary>
    public bool firstTrigger;
    public bool secondTrigger;

    /// <summary>
    /// Update has no case for Transition, so in that state input is ignored until something else
    /// changes the state.
    /// </summary>
    public enum GameState
    {
        OpenWindow,
        CatPetting,
        CatHiding,
        Transition
    }

    void Start()
    {
        // Config must be initialized before IsMusicOn and IsSoundOn are read below.
        PlayerConfigManager.Initialize();

        catAnimator = cat.GetComponent<Animator>();

        // Relies on component order: the first AudioSource on this object is music and the second
        // is effects, so at least two are needed.
        backgroundAudioSource = GetComponents<AudioSource>()[0];
        soundFxAudioSource = GetComponents<AudioSource>()[1];

        // With music off, the track is not started here; MusicTap starts it later if music is
        // turned on.
        if(PlayerConfigManager.IsMusicOn())
        {
            backgroundAudioSource.volume = 1.0f;
            backgroundAudioSource.Play();
        }

        // With sound off, the volumes are left at whatever values the sources already have.
        if(PlayerConfigManager.IsSoundOn())
        {
            tapFxAudioSource.volume = 1.0f;
            soundFxAudioSource.volume = 1.0f;
        }

        StartCoroutine(FadeIn());
        // Pan stays off until the first ZoomOut finishes.
        Pan.enabled = false;

        gameState = GameState.OpenWindow;
    }

    void Update()
    {
        if(pause)
            return;

        switch(gameState)
        {
            case GameState.OpenWindow:
                OpenWindow();
                break;
            case GameState.CatPetting:
                Pet();
                break;
            case GameState.CatHiding:
                CatHiding();
                break;
        }
    }

    /// <summary>
    /// The touch check and the mouse check both run every frame; either one hitting a collider
    /// tagged Constants.WINDOWS_TAG opens the window and starts the camera move.
    /// </summary>
    void OpenWindow()
    {
        if(Input.touches.Length > 0)
        {
            Vector2 touchPosition = Input.touches[0].position;
            // A raycast with a zero direction acts as a point query at the touch's world position,
            // returning the collider under the finger.
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(touchPosition), Vector2.zero);

            if(hit.collider != null)
            {
                if(hit.collider.tag == Constants.WINDOWS_TAG)
                {
                    firstInteraction.SetActive(false);

                    // Disabling the collider together with the switch to Transition keeps a held
                    // finger from triggering the window again on later frames.
                    windowsSpriteRenderer.gameObject.GetComponent<BoxCollider2D>().enabled = false;
                    windowsSpriteRenderer.color = new Color(windowsSpriteRenderer.color.r, windowsSpriteRenderer.color.g, windowsSpriteRenderer.color.b, 1.0f);
                    soundFxAudioSource.clip = windowsOpenClip;
                    soundFxAudioSource.Play();

                    gameState = GameState.Transition;

                    StartCoroutine(ZoomOutAndZoomOverCat());
                }
            }
        }

        if(pcBuild)
        {
            if(Input.GetMouseButtonDown(0))
            {
                // The first hint is hidden on any click, even one that misses the window.
                firstInteraction.gameObject.SetActive(false);

                Vector2 clickPosition = Input.mousePosition;
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(clickPosition), Vector2.zero);

                if(hit.collider != null)
                {
                    if(hit.collider.tag == Constants.WINDOWS_TAG)
                    {
                        windowsSpriteRenderer.gameObject.GetComponent<BoxCollider2D>().enabled = false;
                        windowsSpriteRenderer.color = new Color(windowsSpriteRenderer.color.r, windowsSpriteRenderer.color.g, windowsSpriteRenderer.color.b, 1.0f);
                        soundFxAudioSource.clip = windowsOpenClip;
                        soundFxAudioSource.Play();

                        gameState = GameState.Transition;

                        StartCoroutine(ZoomOutAndZoomOverCat());
                    }

                    else
                        return;
                }
            }
        }
    }

    /// <summary>
    /// Two camera legs of 0.5 s each: out to cameraPoints[cameraPointIndex] at size 9.6, a 0.5 s
    /// pause, then in to the next point at size 4.0. The scene ends in the CatPetting state with
    /// the petting hint shown.
    /// </summary>
    IEnumerator ZoomOutAndZoomOverCat()
    {
        Camera cam = Camera.main;
        float startOrthographicSize = cam.orthographicSize;
        float finalOrthographicSize = 9.6f;
        float zoomOutTime = 0.5f;
        float beginTime = Time.time;

        Vector3 startPosition = cam.transform.position;
        Vector3 endPosition = cameraPoints[cameraPointIndex].position;
        cameraPointIndex++;

        float interpolationValue = 0.0f;
        while(interpolationValue <= 1.0f)
        {
            // Recomputed before use, so the last pass has a value above 1, which Lerp clamps to
            // the end values before the loop exits. For example, starting at size 5, a frame 0.3 s
            // in gives 0.3 / 0.5 = 0.6 and a size of 5 + 0.6 × 4.6 = 7.76.
            interpolationValue = (Time.time - beginTime) / zoomOutTime;
            cam.orthographicSize = Mathf.Lerp(startOrthographicSize, finalOrthographicSize, interpolationValue);
            cam.transform.position = Vector3.Lerp(startPosition, endPosition, interpolationValue);
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(0.5f);

        startPosition = endPosition;
        endPosition = cameraPoints[cameraPointIndex].position;
        cameraPointIndex++;

        startOrthographicSize = cam.orthographicSize;
        finalOrthographicSize = 4.0f;
        beginTime = Time.time;

        interpolationValue = 0.0f;
        while(interpolationValue <= 1.0f)
        {
            interpolationValue = (Time.time - beginTime) / zoomOutTime;
            cam.orthographicSize = Mathf.Lerp(startOrthographicSize, finalOrthographicSize, interpolationValue);
            cam.transform.position = Vector3.Lerp(startPosition, endPosition, interpolationValue);
            yield return new WaitForEndOfFrame();
        }

        // Only now does Update start routing input to Pet, so petting cannot begin during the
        // camera move.
        secondInteraction.SetActive(true);

        gameState = GameState.CatPetting;
    }

    /// <summary>
    /// One 1 s leg to the next camera point at size 9.6, after which Pan is enabled. gameState is
    /// not changed here; it stays in Transition until CatEndJump sets CatHiding.
    /// </summary>
    IEnumerator ZoomOut()
    {
        Camera cam = Camera.main;
        float startOrthographicSize = cam.orthographicSize;
        float finalOrthographicSize = 9.6f;
        float zoomOutTime = 1.0f;
        float beginTime = Time.time;

        Vector3 startPosition = cam.transform.position;
        Vector3 endPosition = cameraPoints[cameraPointIndex].position;
        cameraPointIndex++;

        float interpolationValue = 0.0f;
        while(interpolationValue <= 1.0f)
        {
            interpolationValue = (Time.time - beginTime) / zoomOutTime;
            cam.orthographicSize = Mathf.Lerp(startOrthographicSize, finalOrthographicSize, interpolationValue);
            cam.transform.position = Vector3.Lerp(startPosition, endPosition, interpolationValue);
            yield return new WaitForEndOfFrame();
        }

        Pan.enabled = true;
    }

    /// <summary>
    /// Touch counterpart of PettingCheck, sampling the first touch every 0.5 s instead of the mouse
    /// every 0.25 s.
    /// </summary>
    IEnumerator PettingCheckTouch()
    {
        while(petting)
        {
            yield return new WaitForSeconds(0.5f);

            Vector2 touchPosition = Input.touches[0].position;

            if(lastPettingPosition == touchPosition)
            {
                catAnimator.SetBool("fusa", false);
                petting = false;

                break;
            }

            lastPettingPosition = touchPosition;

            if(Time.time - pettingStartTime >= Constants.PETTING_TIME)
            {
                gameState = GameState.Transition;

                catAnimator.SetBool("fusa", false);

                CatJump();
                StartCoroutine(ZoomOut());

                break;
            }
        }

        soundFxAudioSource.Stop();
    }

    /// <summary>
    /// Runs alongside mouse petting. Every 0.25 s it compares the mouse position with the previous
    /// sample; an exact match cancels petting and shows the hint again. If the petting time has
    /// passed, it starts the jump instead. The loop also ends when Pet clears petting, and every
    /// exit stops the purr sound.
    /// </summary>
    IEnumerator PettingCheck()
    {
        while(petting)
        {
            yield return new WaitForSeconds(0.25f);

            Vector2 clickPosition = Input.mousePosition;

            // Vector2 equality is exact, so any movement between samples, even a single pixel,
            // counts as still petting.
            if(lastPettingPosition == clickPosition)
            {
                secondInteraction.SetActive(true);

                catAnimator.SetBool("fusa", false);
                petting = false;

                break;
            }

            lastPettingPosition = clickPosition;

            // For example, with a start at 10.0 s and samples at 10.25, 10.5 and so on, the jump
            // fires at the first sample where the elapsed time reaches Constants.PETTING_TIME.
            if(Time.time - pettingStartTime >= Constants.PETTING_TIME)
            {
                gameState = GameState.Transition;

                catAnimator.SetBool("fusa", false);
                cat.transform.position = catDefaultTransform.position;

                CatJump();
                StartCoroutine(ZoomOut());

                break;
            }
        }

        soundFxAudioSource.Stop();
    }

    /// <summary>
    /// Touch petting starts when a finger lands on any collider. The elapsed time is checked only
    /// while the finger moves, and lifting the finger cancels. Mouse petting starts on a press over
    /// any collider and hands the timing to PettingCheck. Holding the button outside every
    /// collider, or releasing it, cancels.
    /// </summary>
    void Pet()
    {
        if(Input.touches.Length > 0)
        {
            Touch touch = Input.touches[0];
            Vector2 touchPosition = touch.position;

            if(touch.phase == TouchPhase.Began)
            {
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(touchPosition), Vector2.zero);

                // No tag is checked here, so any collider under the finger starts petting.
                if(hit.collider != null)
                {
                    secondInteraction.SetActive(false);

                    catAnimator.SetBool("fusa", true);
                    soundFxAudioSource.clip = fusaClip;
                    soundFxAudioSource.Play();

                    petting = true;
                    pettingStartTime = Time.time;
                    lastPettingPosition = touchPosition;
                }
            }

            else if(touch.phase == TouchPhase.Moved && petting)
            {
                // Checked only on Moved frames, so a finger held still past the petting time does
                // not make the cat jump until it moves again.
                if(Time.time - pettingStartTime >= Constants.PETTING_TIME)
                {
                    gameState = GameState.Transition;

                    catAnimator.SetBool("fusa", false);
                    petting = false;
                    soundFxAudioSource.Stop();

                    CatJump();
                    StartCoroutine(ZoomOut());
                }
            }

            else if(touch.phase == TouchPhase.Ended)
            {
                secondInteraction.SetActive(true);

                cat.transform.position = catDefaultTransform.position;
                catAnimator.SetBool("fusa", false);
                petting = false;
                soundFxAudioSource.Stop();
            }
        }

        if(pcBuild)
        {
            if(Input.GetMouseButtonDown(0))
            {
                Vector2 clickPosition = Input.mousePosition;
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(clickPosition), Vector2.zero);
                
                if(hit.collider != null)
                {
                    secondInteraction.SetActive(false);

                    catAnimator.SetBool("fusa", true);
                    soundFxAudioSource.clip = fusaClip;
                    soundFxAudioSource.Play();

                    petting = true;
                    pettingStartTime = Time.time;
                    lastPettingPosition = clickPosition;

                    // A click soon after a release would otherwise leave the old check running
                    // beside the new one.
                    if(pettingCheckCoroutine != null)
                        StopCoroutine(pettingCheckCoroutine);
                    pettingCheckCoroutine = PettingCheck();
                    StartCoroutine(pettingCheckCoroutine);
                }
            } 

            else if(Input.GetMouseButton(0))
            {
                // A held button that has slid off every collider cancels petting; PettingCheck
                // then ends at its next sample because petting is false.
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);

                if(hit.collider == null)
                {
                    secondInteraction.SetActive(true);

                    cat.transform.position = catDefaultTransform.position;
                    catAnimator.SetBool("fusa", false);
                    petting = false;
                    soundFxAudioSource.Stop();
                }
            }

            else if(Input.GetMouseButtonUp(0))
            {
                secondInteraction.SetActive(true);

                cat.transform.position = catDefaultTransform.position;
                catAnimator.SetBool("fusa", false);
                petting = false;
                soundFxAudioSource.Stop();
            }
        }

    }

    /// <summary>
    /// Advances the jump count and plays the matching jump animation with Pan off. CatEndJump turns
    /// Pan back on once the animation ends. When the count reaches Constants.NUMBER_OF_CAT_JUMPS,
    /// the scene-ending sequence starts as well.
    /// </summary>
    public void CatJump()
    {
        catJumps++;

        Pan.enabled = false;
        catAnimator.SetBool("jump" + catJumps, true);
        // Clears the fall flag set when the cat was dropped, so the jump animation is not held in
        // the fall pose.
        catAnimator.SetBool("fall", false);

        if(Constants.NUMBER_OF_CAT_JUMPS == catJumps)
            StartCoroutine(LoadNewLevel());
    }

    /// <summary>
    /// Moves the camera in 0.5 s to cameraPoints[cameraPointIndex] at size 7.0 without advancing
    /// the index. It then waits 2 s, fades the panel to opaque and loads the bus stop scene.
    /// </summary>
    IEnumerator LoadNewLevel()
    {
        Camera cam = Camera.main;
        float startOrthographicSize = cam.orthographicSize;
        float finalOrthographicSize = 7.0f;
        float zoomInTime = 0.5f;
        float beginTime = Time.time;
        
        Vector3 startPosition = cam.transform.position;
        Vector3 endPosition = cameraPoints[cameraPointIndex].position;

        float interpolationValue = 0.0f;
        while(interpolationValue <= 1.0f)
        {
            interpolationValue = (Time.time - beginTime) / zoomInTime;
            cam.orthographicSize = Mathf.Lerp(startOrthographicSize, finalOrthographicSize, interpolationValue);
            cam.transform.position = Vector3.Lerp(startPosition, endPosition, interpolationValue);
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(2.0f);

        Color current = transitionPanel.color;
        // t from 0 to 10 gives alpha 0, 0.1, up to 1.0 in 11 steps of 0.05 s, about 0.55 s in all.
        for(int t = 0; t <= 10; t++)
        {
            transitionPanel.color = new Color(current.r, current.g, current.b, t / 10.0f);
            yield return new WaitForSeconds(0.05f);
        }

        SceneManager.LoadScene(Constants.BUS_STOP_SCENE_INDEX);
    }

    /// <summary>
    /// Called by Cat at the end of a jump animation. It re-enables panning and hands control to
    /// dragging.
    /// </summary>
    public void CatEndJump()
    {
        Pan.enabled = true;

        gameState = GameState.CatHiding;
    }

    /// <summary>
    /// Polls each frame until the dropped cat falls to downBoundary. It then removes the
    /// Rigidbody2D so gravity stops, places the cat on the next fall point and jumps again, which
    /// leads through CatEndJump back to CatHiding.
    /// </summary>
    IEnumerator CheckCatFall()
    {
        yield return new WaitUntil(() => cat.transform.position.y <= downBoundary.position.y);

        // Removing the body lets the next release add a fresh Rigidbody2D with gravityScale 5.
        Destroy(cat.GetComponent<Rigidbody2D>());
        cat.transform.position = catFallPoints[catFallIndex].position;
        catFallIndex++;

        CatJump();
    }

    /// <summary>
    /// Shows the third hint once the camera reaches x ≥ 2, and the fourth once it then comes back
    /// to x ≤ -2. Touch and mouse each let the player grab the cat by its tag, drag it by the
    /// pointer's world-space movement, and release it into a physics fall.
    /// </summary>
    void CatHiding()
    {
        if(!firstTrigger && Camera.main.transform.position.x >= 2.0f)
        {
            firstTrigger = true;
            thirdInteraction.SetActive(true);
        }

        if(!secondTrigger && firstTrigger && Camera.main.transform.position.x <= -2.0f)
        {
            secondTrigger = true;
            fourthInteraction.SetActive(true);
        }

        if(Input.touches.Length > 0)
        {
            Touch touch = Input.GetTouch(0);
            Vector2 touchPosition = touch.position;
            // Computed on every touch frame, but only used when the touch has just begun.
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(touchPosition), Vector2.zero);

            if(touch.phase == TouchPhase.Began)
            {
                if(hit.collider != null)
                {
                    if(hit.collider.tag == Constants.CAT_TAG)
                    {
                        // Pan is turned off while the cat is held and is only turned on again by
                        // CatEndJump after the next jump.
                        Pan.enabled = false;

                        thirdInteraction.SetActive(false);
                        fourthInteraction.SetActive(false);

                        dragging = true;
                        lastDragPosition = touchPosition;
                        // The touch path sets z to -1 and the mouse path sets 0. Neither is read.
                        dragBaseOffset.z = -1;

                        catAnimator.SetBool("grab", true);
                    }
                }
            }

            if(touch.phase == TouchPhase.Moved)
            {
                if(dragging)
                {
                    newDragPosition = touchPosition;

                    // The difference of the two world points converts screen movement to world
                    // movement. With orthographic size 4 on an 800 px tall screen, 8 units span
                    // 800 px, so a 100 px move shifts the cat 1 unit.
                    Vector3 direction = Camera.main.ScreenToWorldPoint(newDragPosition) - Camera.main.ScreenToWorldPoint(lastDragPosition);
                    // Zeroing z keeps the cat on its original depth plane.
                    direction.z = 0;
                    lastDragPosition = newDragPosition;

                    cat.transform.position += direction;
                }
            }

            if(touch.phase == TouchPhase.Ended)
            {
                if(dragging)
                {
                    catAnimator.SetBool("grab", false);
                    catAnimator.SetBool("fall", true);
                    dragging = false;
                    // Transition stops further drag input until the fall and the jump that follows
                    // it finish.
                    gameState = GameState.Transition;

                    cat.AddComponent<Rigidbody2D>();
                    cat.GetComponent<Rigidbody2D>().gravityScale = 5.0f;

                    StartCoroutine(CheckCatFall());
                }
            }
        }

        if(pcBuild)
        {
            if(Input.GetMouseButtonDown(0))
            {
                Vector2 clickPosition = Input.mousePosition;
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(clickPosition), Vector2.zero);

                if(hit.collider != null)
                {
                    if(hit.collider.tag == Constants.CAT_TAG)
                    {
                        Pan.enabled = false;
                        
                        thirdInteraction.SetActive(false);
                        fourthInteraction.SetActive(false);
                        
                        dragging = true;
                        lastDragPosition = clickPosition;
                        dragBaseOffset.z = 0;

                        catAnimator.SetBool("grab", true);
                    }
                }
            }
            else if(Input.GetMouseButton(0))
            {
                if(dragging)
                {
                    newDragPosition = Input.mousePosition;

                    Vector3 direction = Camera.main.ScreenToWorldPoint(newDragPosition) - Camera.main.ScreenToWorldPoint(lastDragPosition);
                    direction.z = 0;
                    lastDragPosition = newDragPosition;

                    cat.transform.position += direction;
                }
            }

            // A separate if, so a release is handled even on a frame where the chain above did
            // nothing.
            if(Input.GetMouseButtonUp(0))
            {
                if(dragging)
                {
                    catAnimator.SetBool("grab", false);
                    catAnimator.SetBool("fall", true);
                    dragging = false;
                    gameState = GameState.Transition;

                    cat.AddComponent<Rigidbody2D>();
                    cat.GetComponent<Rigidbody2D>().gravityScale = 5.0f;

                    StartCoroutine(CheckCatFall());
                }
            }
        }
    }

    /// <summary>
    /// Pauses the game and makes the options panel and its buttons active and clickable; the
    /// options button itself is hidden while the panel is open.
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

    public void HideOptionMenu()
    {
        tapFxAudioSource.Play();
        // Gameplay resumes at once, while the panel keeps animating out for another second.
        pause = false;
        
        StartCoroutine(HideOptionMenuRoutine());
    }

    public void SoundFxTap()
    {
        tapFxAudioSource.Play();
        // The tap sound plays before the toggle, so it is heard at the volume from before the
        // change.
        PlayerConfigManager.ToggleSounds();

        if(PlayerConfigManager.IsSoundOn())
        {
            tapFxAudioSource.volume = 1.0f;
            soundFxAudioSource.volume = 1.0f;
        }

        else
        {
            // Muting by volume rather than stopping lets a later toggle restore sound without
            // restarting any clip.
            tapFxAudioSource.volume = 0.0f;
            soundFxAudioSource.volume = 0.0f;
        }
    }

    public void MusicTap()
    {
        tapFxAudioSource.Play();
        PlayerConfigManager.ToggleMusic();

        // Music that was off at the start has not been played yet.
        if(PlayerConfigManager.IsMusicOn())
        {
            backgroundAudioSource.volume = 1.0f;
            if(!backgroundAudioSource.isPlaying)
                backgroundAudioSource.Play();
        }

        else
            backgroundAudioSource.volume = 0.0f;
    }

    /// <summary>
    /// Loads the main scene after a fade, without setting pause, so Update keeps handling input
    /// during the fade.
    /// </summary>
    public void ReturnMainMenuTap()
    {
        StartCoroutine(FadeOutToMainMenu());
    }

    /// <summary>
    /// Clears the panel from alpha 1 to 0 in 11 steps of 0.05 s, keeping the panel's starting RGB.
    /// </summary>
    IEnumerator FadeIn()
    {
        Color current = transitionPanel.color;
        for(int t = 10; t >= 0; t--)
        {
            transitionPanel.color = new Color(current.r, current.g, current.b, t / 10.0f);
            yield return new WaitForSeconds(0.05f);
        }
    }

    /// <summary>
    /// Makes the buttons non-interactive first so nothing can be clicked while AnimatedEntry.Hide
    /// runs. After 1 s it deactivates the panel and brings back the options button.
    /// </summary>
    IEnumerator HideOptionMenuRoutine()
    {
        closeButton.gameObject.SetActive(false);

        musicButton.interactable = false;
        soundButton.interactable = false;
        backToTitleButton.interactable = false;

        musicButton.GetComponent<AnimatedEntry>().Hide();
        soundButton.GetComponent<AnimatedEntry>().Hide();
        backToTitleButton.GetComponent<AnimatedEntry>().Hide();

        yield return new WaitForSeconds(1.0f);

        optionsPanel.raycastTarget = false;
        optionsPanel.maskable = false;

        optionsPanel.gameObject.SetActive(false);
        optionsButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Same 11-step fade to opaque as in LoadNewLevel, followed by the main scene load.
    /// </summary>
    IEnumerator FadeOutToMainMenu()
    {
        Color current = transitionPanel.color;
        for(int t = 0; t <= 10; t++)
        {
            transitionPanel.color = new Color(current.r, current.g, current.b, t / 10.0f);
            yield return new WaitForSeconds(0.05f);
        }

        SceneManager.LoadScene(Constants.MAIN_SCENE_INDEX);
    }
}
