/*
 * Runs the football scene. On start it fades the scene in and applies the saved music and sound
 * settings to three AudioSources on this object. Play moves in stages: tapping the phone booth
 * opens it and places the ball, RubbishAdded counts rubbish, GoalDone zooms the camera out once
 * and enables the exit, and tapping the exit fades out, marks level 1 completed and loads the map
 * scene. Opening the booth and adding the last rubbish can happen in either order, and whichever
 * comes second enables the ball's collider and tutorial. The pause flag set by the options menu
 * stops Update from handling any taps.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class FootballManager : MonoBehaviour
{
    /// <summary>
    /// Start fills these by index from GetComponents, so this object needs at least three
    /// AudioSources, in the order background, effects, tap.
    /// </summary>
    public AudioSource backgroundAudioSource, soundFxAudioSource, tapFxAudioSource;


    public Image transitionPanel, optionsPanel;
    public Button optionsButton, musicButton, soundButton, closeButton, backToTitleButton;
    /// <summary>
    /// Set by AppearOptionMenu and cleared by HideOptionMenu.
    /// </summary>
    public bool pause = false;
    /// <summary>
    /// Adds mouse-click handling for the booth tap alongside touch.
    /// </summary>
    public bool pcBuild;

    /// <summary>
    /// Where ZoomOutCamera moves the main camera.
    /// </summary>
    public Transform cameraFinalPosition;
    public GameObject cat;
    /// <summary>
    /// Set once by GoalDone; it blocks a second zoom-out and allows exit taps to be handled.
    /// </summary>
    public bool levelCompleted;


    /// <summary>
    /// Once true, Update stops checking for taps on the booth.
    /// </summary>
    public bool phoneCabinOpened;
    public Sprite phoneCabinOpenSprite;
    public GameObject phoneCabin;


    /// <summary>
    /// Incremented once per RubbishAdded call and compared for exact equality with
    /// Constants.RUBBISH_TO_ADD.
    /// </summary>
    public int rubbishAdded;
    public GameObject ball;
    /// <summary>
    /// Position 0 holds the ball while rubbish is still missing; position 1 is where it becomes
    /// kickable.
    /// </summary>
    public Transform ballPosition_0, ballPosition_1;

    public BallTutorial ballTutorial;
    /// <summary>
    /// Enabled only at the end of ZoomOutCamera, after the camera reaches its final view.
    /// </summary>
    public BoxCollider2D exit;

    /// <summary>
    /// Keeps a second exit tap from starting another ReturnToMap.
    /// </summary>
    bool done;
    void Start()
    {
        PlayerConfigManager.Initialize();
        backgroundAudioSource = GetComponents<AudioSource>()[0];
        soundFxAudioSource = GetComponents<AudioSource>()[1];
        tapFxAudioSource = GetComponents<AudioSource>()[2];
        
        // Music that is off here is neither given volume nor played, so MusicTap must start it
        // later.
        if (PlayerConfigManager.IsMusicOn())
        {
            backgroundAudioSource.volume = 1.0f;
            backgroundAudioSource.Play();
        }

        if (PlayerConfigManager.IsSoundOn())
        {
            tapFxAudioSource.volume = 1.0f;
            soundFxAudioSource.volume = 1.0f;
        }

        // Fades the covering panel out to reveal the scene.
        StartCoroutine(PanelAppearance());
    }

    public void RubbishAdded(){
        rubbishAdded++;
        // Fires only on the exact count and only if the booth is already open: the ball goes to
        // the second position, ready to kick; if the booth opens later, the tap handler does it.
        if(rubbishAdded == Constants.RUBBISH_TO_ADD && phoneCabinOpened){
            ball.transform.position = ballPosition_1.position;
            ball.GetComponent<CircleCollider2D>().enabled = true;
            ballTutorial.enabled = true;
        }
    }

    /// <summary>
    /// The levelCompleted check makes repeated goals start the zoom-out only once.
    /// </summary>
    public void GoalDone() {
        if (!levelCompleted) {
            levelCompleted = true;
            StartCoroutine(ZoomOutCamera());
        }
    }

    

    // Update is called once per frame
    void Update()
    {
        // While the options menu is open no taps are handled, as in the other scenes.
        if (pause)
            return;

        if (!phoneCabinOpened) 
        {
            if (Input.touches.Length > 0)
        {
            var touchPosition = Input.touches[0].position;
            // A raycast with a zero direction only returns the collider that lies under the
            // touched world point.
            var rayCastHit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(touchPosition),Vector2.zero);
            bool hasCollided = (rayCastHit.collider != null);
            if(hasCollided && rayCastHit.collider.tag == Constants.PHONE_TAG ){
                phoneCabinOpened = true;
                phoneCabin.GetComponent<SpriteRenderer>().sprite = phoneCabinOpenSprite;
                if(PlayerConfigManager.IsSoundOn()){
                    phoneCabin.GetComponent<AudioSource>().Play();
                }
                
                // Rubbish not finished: the ball waits at position 0, and RubbishAdded moves it on
                // when the count is reached.
                if(rubbishAdded != Constants.RUBBISH_TO_ADD){
                    ball.transform.position = ballPosition_0.position;
                }
                else{
                   if(phoneCabin){
                    ball.transform.position = ballPosition_1.position;
                    ball.GetComponent<CircleCollider2D>().enabled = true;
                    ballTutorial.enabled = true;
                }
                }
                
                
            }
            }

        // To debug
        if(pcBuild){
            // Repeats the touch branch for the left mouse button; it sits inside the
            // unopened-booth block, so it also stops once the booth is open.
            if (Input.GetMouseButtonDown(0))
            {
                var touchPosition = Input.mousePosition;
                var rayCastHit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(touchPosition),Vector2.zero);
                bool hasCollided = (rayCastHit.collider != null);
                if(hasCollided && rayCastHit.collider.tag == Constants.PHONE_TAG ){
                    phoneCabinOpened = true;
                    phoneCabin.GetComponent<SpriteRenderer>().sprite = phoneCabinOpenSprite;
                    if(PlayerConfigManager.IsSoundOn()){
                    phoneCabin.GetComponent<AudioSource>().Play();
                }
                    
                    if(rubbishAdded != Constants.RUBBISH_TO_ADD){
                        ball.transform.position = ballPosition_0.position;
                    }
                    else{
                        if(rubbishAdded == Constants.RUBBISH_TO_ADD && phoneCabin){
                        ball.transform.position = ballPosition_1.position;
                        ball.GetComponent<CircleCollider2D>().enabled = true;
                        ballTutorial.enabled = true;
                        }
                    }
                }
            }
        }}
        

        // Runs whether or not the booth is open. It needs a completed level and a hit on the
        // exit's collider, which only becomes enabled after the zoom-out.
        if (levelCompleted && !done && Input.touches.Length > 0)
        {
            var touchPosition = Input.touches[0].position;
            var rayCastHit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(touchPosition),Vector2.zero);
            bool hasCollided = (rayCastHit.collider != null);
            if(hasCollided && rayCastHit.collider.tag == Constants.EXIT_TAG )
            {
                done = true;
                StartCoroutine(ReturnToMap());
            }
        }
    }

    
    /// <summary>
    /// Fades the panel's alpha from 0 to 1 in 11 steps of 0.05 s (0, 0.1, … 1.0), about 0.55 s,
    /// keeping its RGB. Only then does it record the completion and load the map.
    /// </summary>
    IEnumerator ReturnToMap()
    {
        var panelColor = transitionPanel.color;
        for (int i = 0; i <= 10; i++)
        {
            transitionPanel.color = new Color(panelColor.r, panelColor.g, panelColor.b, (float)i / 10);
            yield return new WaitForSeconds(0.05f);
        }

        GameManager.SetLevelCompleted(1);
        SceneManager.LoadScene(Constants.MAP_SCENE_INDEX);
        
    }
    /// <summary>
    /// Pauses tap handling, makes the menu buttons interactive and swaps the options button for the
    /// panel.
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
    /// The pause is cleared at once, so taps work again while the panel is still closing during its
    /// 1 s wait.
    /// </summary>
    public void HideOptionMenu()
    {
        tapFxAudioSource.Play();
        pause = false;
        StartCoroutine(HideOptionMenuCoroutine());
    }

    /// <summary>
    /// Toggles the stored sound setting, then sets both effect sources to volume 1 or 0 to match
    /// it.
    /// </summary>
    public void SoundFxTap()
    {
        tapFxAudioSource.Play();
        PlayerConfigManager.ToggleSounds();
        if (PlayerConfigManager.IsSoundOn())
        {
            tapFxAudioSource.volume = 1.0f;
            soundFxAudioSource.volume = 1.0f;
        }
        else
        {
            tapFxAudioSource.volume = 0.0f;
            soundFxAudioSource.volume = 0.0f;
        }
    }

    /// <summary>
    /// Turning music off only sets its volume to 0; the track keeps playing.
    /// </summary>
    public void MusicTap()
    {
        tapFxAudioSource.Play();
        PlayerConfigManager.ToggleMusic();
        // Music that was off at the start has not been played yet.
        if (PlayerConfigManager.IsMusicOn())
        {
            backgroundAudioSource.volume = 1.0f;
            if (!backgroundAudioSource.isPlaying)
                backgroundAudioSource.Play();
        }
        else
        {
            backgroundAudioSource.volume = 0.0f;
        }
    }

    public void ReturnMainMenuTap(){
        // Starts the fade-out that leads back to the main scene.
        StartCoroutine(ReturnMainMenuCoroutine());
    }
    //METODOS PARA COROUTINAS
    IEnumerator PanelAppearance()
    {
        // The reverse of the exit fade: alpha steps from 1.0 down to 0 over 11 steps, 0.05 s
        // apart.
        var panelColor = transitionPanel.color;
        for (int i = 10; i >= 0; i--)
        {
            transitionPanel.color = new Color(panelColor.r, panelColor.g, panelColor.b, (float)i / 10);
            yield return new WaitForSeconds(0.05f);
        }
    }

    /// <summary>
    /// Shows the cat, then moves the camera to cameraFinalPosition and zooms its orthographic size
    /// toward 7 over 3 s.
    /// </summary>
    IEnumerator ZoomOutCamera(){
        cat.SetActive(true);
        var startPosition = Camera.main.transform.position;
        var endPosition = cameraFinalPosition.position;

        var startOrthographicSize = Camera.main.orthographicSize;
        var finalOrthographicSize = 7.0f;

        var interpolation_value = 0.0f;
        var beginTime = Time.time;
        var zoom_out_time = 3.0f;
        
        while(interpolation_value <= 1.0f){
            // t is elapsed time over 3 s, so at 1.5 s t = 0.5 and the size is halfway to 7. The
            // loop runs until t passes 1, and both Lerps clamp t, so the last frame lands exactly
            // on the target.
            interpolation_value =  (Time.time - beginTime)/zoom_out_time;
            Camera.main.orthographicSize = Mathf.Lerp(startOrthographicSize, finalOrthographicSize, interpolation_value);
            Camera.main.transform.position = Vector3.Lerp(startPosition, endPosition, interpolation_value);
            yield return new WaitForEndOfFrame();
        }

        // The exit only becomes hittable after the camera has settled.
        exit.enabled = true;
    }

    IEnumerator HideOptionMenuCoroutine()
    {
        // Disables the buttons and calls Hide on each one's AnimatedEntry before the panel is
        // deactivated.
        closeButton.gameObject.SetActive(false);
        musicButton.interactable = false;
        soundButton.interactable = false;
        backToTitleButton.interactable = false;
        musicButton.GetComponent<AnimatedEntry>().Hide();
        soundButton.GetComponent<AnimatedEntry>().Hide();
        backToTitleButton.GetComponent<AnimatedEntry>().Hide();

        // The panel stays active for 1 s before it is deactivated and the options button returns.
        yield return new WaitForSeconds(1f);
        optionsPanel.raycastTarget = false;
        optionsPanel.maskable = false;
        optionsPanel.gameObject.SetActive(false);
        optionsButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// The same 11-step fade as ReturnToMap, but it loads the main scene and records no level
    /// completion.
    /// </summary>
    IEnumerator ReturnMainMenuCoroutine(){
        var panelColor = transitionPanel.color;
        for (int i = 0; i <= 10; i++)
        {
            transitionPanel.color = new Color(panelColor.r, panelColor.g, panelColor.b, (float)i / 10);
            yield return new WaitForSeconds(0.05f);
        }
        SceneManager.LoadScene(Constants.MAIN_SCENE_INDEX);
    }
}
