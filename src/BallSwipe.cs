/*
 * Turns a short mouse or touch swipe on the ball into a shot in a penalty minigame. OnMouseDown
 * and OnMouseUp record viewport positions, and Update times the swipe while it is held. A swipe
 * that is quick and long enough makes the goalkeeper dive and starts ThrowBallCoroutine, which
 * moves and shrinks the ball. A goalkeeper collision starts ParryCoroutine and a goal trigger
 * starts WinCoroutine; a throw that runs out and a parry both end in Respawn. throwCoroutine holds
 * the running throw so Respawn, Win and Parry can stop it, and hasWon blocks later throws and
 * wins.
 */
using System.Collections;
using UnityEngine;
using static PlayerConfigManager;

public class BallSwipe : MonoBehaviour
{
    /// <summary>
    /// _minLength is compared with a distance between viewport points, where the screen spans 0 to
    /// 1 on each axis; _maxDetectionTime is in seconds.
    /// </summary>
    public float _minLength;
    public float _maxDetectionTime;

    private Vector3 startPosition;
    private Vector3 startScale;
    private float timer;
    private Vector2 startPos;
    private Vector2 endPos;
    /// <summary>
    /// Set on press and cleared only by a valid release or Respawn, so after a rejected swipe the
    /// timer keeps running until the next press resets it.
    /// </summary>
    private bool isSwiping;
    private IEnumerator throwCoroutine;
    private bool hasWon;
    public GoalkeeperPath goalkeeperPath;

    public GameObject goalkeeper;
    public PanAndZoom panAndZoom;
    public SpriteRenderer fences;
    public InteractionEvent interactionEvent;

    [SerializeField]
    public AudioSource[] sounds;

    private Vector3 throwDirection;
    /// <summary>
    /// Blocks a goal while a parried ball drifts through the goal trigger; Respawn clears it.
    /// </summary>
    private bool isParried;

    private void Update()
    {
        if (isSwiping)
        { timer += Time.deltaTime; }
    }

    private void OnMouseDown()
    {
        SwipeStart();
    }

    private void SwipeStart()
    {
        timer = 0;
        isSwiping = true;
        // Viewport coordinates keep the swipe length independent of screen resolution.
        startPos = Camera.main.ScreenToViewportPoint(Input.mousePosition);
    }

    private void OnMouseUp()
    {
        SwipeEnd();
    }

    private void SwipeEnd()
    {
        // endPos is stored even when the swipe is rejected; the throw reads its direction from it
        // later.
        endPos = Camera.main.ScreenToViewportPoint(Input.mousePosition);

        if (isSwiping && IsValidSwipe())
        {
            isSwiping = false;
            timer = 0f;
            ThrowBall();
        }
    }

    private void ThrowBall()
    {
        // Swipes before the minigame starts or after a win are ignored.
        if(goalkeeperPath.isMinigameStarted && !hasWon)
        {
            // The goalkeeper gets the same normalised direction the ball will travel, e.g. a swipe
            // from (0.5, 0.2) to (0.5, 0.6) gives (0, 1), straight ahead.
            goalkeeperPath.Dive((endPos - startPos).normalized);
            throwCoroutine = ThrowBallCoroutine();
            StartCoroutine(throwCoroutine);
        }
    }

    IEnumerator ThrowBallCoroutine()
    {
        if(IsSoundOn()){
            sounds[1].pitch = Random.Range(0.85f, 1.1f); 
            sounds[1].Play();
        }

        // Set the ball rigidbody2d gravity to zero
        GetComponent<Rigidbody2D>().gravityScale = 0;

        // The ball moves intensity world units per second along the swipe and loses
        // decreaseScaleSpeed of x and y scale per second until x drops below 0.15; from Respawn's
        // 0.4 that takes about 0.25 s.
        float intensity = 15;
        float decreaseScaleSpeed = 1;
        Vector3 direction = (endPos - startPos).normalized;
        throwDirection = direction;

        float timePassed = 0f;
        const float maxTimePassed = 3f;
        // The loop ends after 3 seconds or once the ball passes y 11 or |x| 9, and then the ball
        // respawns.
        do
        {
            timePassed += Time.deltaTime;
            if(timePassed >= maxTimePassed){break;}
            gameObject.transform.localPosition += direction * Time.deltaTime * intensity;
            Vector3 scale = gameObject.transform.localScale;
            if (scale.x >= 0.15f)
            {
                scale.x -= decreaseScaleSpeed * Time.deltaTime;
                scale.y -= decreaseScaleSpeed * Time.deltaTime;
                gameObject.transform.localScale = scale;
            }
            yield return new WaitForFixedUpdate();
        } while (gameObject.transform.localPosition.y <= 11f && Mathf.Abs(gameObject.transform.localPosition.x) <= 9.0f);

        Respawn();
    }

    private bool IsValidSwipe()
    {
        // The swipe must both finish before _maxDetectionTime and be longer than _minLength.
        if (timer < _maxDetectionTime && Vector2.Distance(startPos, endPos) > _minLength)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Stops any running throw, restores dynamic physics with gravity 3, and puts the ball back at
    /// its start point at 0.4 scale.
    /// </summary>
    public void Respawn()
    {
        if(throwCoroutine != null)
        {
            StopCoroutine(throwCoroutine);
        }

        if(IsSoundOn()){
            sounds[0].Play();
        }

        GetComponent<Rigidbody2D>().velocity = Vector2.zero;

        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        GetComponent<Rigidbody2D>().gravityScale = 3f;

        transform.localPosition = new Vector3(0, -0.67f, 0);
        isSwiping = false;

        isParried = false;

        transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
    }

    private void OnCollisionEnter2D(Collision2D collision) 
    {
        // Hitting the goalkeeper marks the shot as parried, so OnTriggerEnter2D no longer counts a
        // goal for it.
        if(collision.gameObject.tag == "Goalkeeper")
        {
            isParried = true;
            Parry(collision.transform.position);
        }
        // The bounce sound plays on any collision unless it is already playing.
        if(IsSoundOn() && !sounds[3].isPlaying)
        {
            sounds[3].pitch = Random.Range(0.85f, 1.1f); 
            sounds[3].Play();
        }
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!hasWon && collision.gameObject.tag == Constants.GOAL_TAG && !isParried)
        {
            Win();
        }
    }

    public void Win()
    {
        if(goalkeeperPath.isMinigameStarted)
        {
            if(throwCoroutine != null)
            {
                StopCoroutine(throwCoroutine);
            }
            StartCoroutine(WinCoroutine());
        }
    }

    /// <summary>
    /// Marks the win, lets the ball drop for 2 seconds, restores the camera, fades the fences in,
    /// then fires interactionEvent.
    /// </summary>
    IEnumerator WinCoroutine()
    {
        if(IsSoundOn())
        {
            sounds[2].Play();
        }
        goalkeeperPath.Finish();

        hasWon = true;

        GetComponent<Rigidbody2D>().gravityScale = 3f;
        GetComponent<SpriteRenderer>().sortingOrder = 1;  // "GOOOOOOAAAAAAL" message will be displayed in front
        yield return new WaitForSeconds(2f);

        panAndZoom.BackToNormal();

        float alpha = 0.0f;
        // alpha grows by the frame time and is clamped at 1, so the fade takes about one second.
        do
        {
            alpha += Time.deltaTime;
            alpha = Mathf.Clamp01(alpha);
            fences.color = new Color(1f, 1f, 1f, alpha);
            yield return new WaitForFixedUpdate();
        } while (alpha < 1f);

        fences.color = new Color(1f, 1f, 1f, 1f);

        // invoke interaction event after winning
        interactionEvent.Invoke();
        yield return null;
    }

    private void Parry(Vector3 parryPosition)
    {
        if(throwCoroutine != null)
        {
            StopCoroutine(throwCoroutine);
        }
        StartCoroutine(ParryCoroutine(parryPosition));
    }

    /// <summary>
    /// Pushes the ball 10 units sideways from the contact point, in the throw's x direction, at 15
    /// units per second for 1.5 seconds, then respawns it.
    /// </summary>
    IEnumerator ParryCoroutine(Vector3 parryPosition)
    {
        Vector3 targetPosition = parryPosition;
        if(throwDirection.x < 0) {targetPosition.x -= 10;}
        else {targetPosition.x += 10;}

        float timeToRespawn = 1.5f;
        float timer = 0f;
        do
        {
            timer += Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, targetPosition, 15 * Time.deltaTime);
            yield return new WaitForFixedUpdate();
        } while(timer < timeToRespawn);

        Respawn();
        yield return null;
    }
}
