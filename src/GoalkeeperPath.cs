/*
 * Moves a goalkeeper along a BGCurve spline through a linear cursor whose Speed sign sets the
 * direction. Start stores the cursor's speed and sets it to zero, so the keeper stands still until
 * StartMinigame restores it. When the isMinigameStarted flag is set, Update turns the walking
 * sprite toward the direction of travel unless the keeper is diving or the game has ended. Dive
 * sends the keeper toward the ball's side at speed 10 for a second, then restores ping-pong
 * patrolling, and Finish cancels any dive and halts the keeper.
 */
using System.Collections;
using BansheeGz.BGSpline.Components;
using BansheeGz.BGSpline.Curve;
using UnityEngine;
using Random = UnityEngine.Random;

public class GoalkeeperPath : MonoBehaviour
{
    BGCurve path;
    public GameObject goalkeeper;
    Animator animator;
    SpriteRenderer spriteRenderer;
    
    /// <summary>
    /// Speed 0 holds the keeper still; the sign of Speed chooses the direction along the curve.
    /// </summary>
    public BGCcCursorChangeLinear cursor;
    private float timerToStop;
    private IEnumerator stopForAWhileCoroutine;
    public bool isMinigameStarted;
    private bool isStopped;
    private bool isDiving;
    /// <summary>
    /// The patrol speed read in Start, which StartMinigame, StopForAWhile and the end of a dive
    /// restore.
    /// </summary>
    private float initialSpeed;
    private bool isGameEnded;
    private IEnumerator divingCoroutine;

    // Start is called before the first frame update
    void Start()
    {
        path = GetComponent<BGCurve>();
        cursor = GetComponent<BGCcCursorChangeLinear>();
        initialSpeed = cursor.Speed;
        animator = goalkeeper.GetComponent<Animator>();
        spriteRenderer = goalkeeper.GetComponent<SpriteRenderer>();
        // Child 0 is active only while a dive is running.
        goalkeeper.transform.GetChild(0).gameObject.SetActive(false);
        cursor.Speed = 0;
    }

    public void StartMinigame()
    {
        cursor.Speed = initialSpeed;
        goalkeeper.GetComponent<Collider2D>().enabled = true;
        goalkeeper.transform.GetChild(0).gameObject.SetActive(false);
        
        SetupTimer();
    }

    private void SetupTimer()
    {
        timerToStop = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (isMinigameStarted)
        {
            if (!isGameEnded && !isDiving)
            {
            if (timerToStop > 0)
                timerToStop -= Time.deltaTime;

            if (cursor.Speed < 0)
            {
                animator.SetBool("is_walking", true);
                spriteRenderer.flipX = true;
            }
            else if (cursor.Speed > 0)
            {
                animator.SetBool("is_walking", true);
                spriteRenderer.flipX = false;
            }
            }
            else if (isGameEnded)
            {
                // Applied every frame after Finish, so the keeper stays stopped and cannot be hit.
                cursor.Speed = 0;
                goalkeeper.GetComponent<Collider2D>().enabled = false;
                goalkeeper.transform.GetChild(0).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Halts the keeper facing unflipped for a random 3 to 5 s, then resumes patrol at the stored
    /// speed.
    /// </summary>
    IEnumerator StopForAWhile()
    {
        isStopped = true;
        cursor.Speed = 0;
        animator.SetBool("is_walking", false);
        spriteRenderer.flipX = false;
        yield return new WaitForSeconds(Random.Range(3f, 5f));
        
        SetupTimer();
        cursor.Speed = initialSpeed;
        isStopped = false;
        yield return null;
    }

    /// <summary>
    /// The coroutine is stored so Finish can cancel it, and it is only started while this object is
    /// active in the hierarchy.
    /// </summary>
    public void Dive(Vector3 ballDirection)
    {
        if (stopForAWhileCoroutine != null)
        {
            StopCoroutine(stopForAWhileCoroutine);
        }
        divingCoroutine = DiveCoroutine(ballDirection);
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(divingCoroutine);
        }
    }

    /// <summary>
    /// After 0.1 s the cursor is set to stop at the curve's end rather than bounce. The keeper
    /// dives toward the ball's x: at keeper x 2 and ball x -1, Speed becomes -10 and the sprite
    /// flips left.
    /// </summary>
    private IEnumerator DiveCoroutine(Vector3 ballDirection)
    {
        isDiving = true;
        yield return new WaitForSeconds(0.1f);
        cursor.OverflowControl = BGCcCursorChangeLinear.OverflowControlEnum.Stop;
        if (goalkeeper.transform.position.x > ballDirection.x)
        {
            cursor.Speed = -10;
            spriteRenderer.flipX = true;
        }
        else
        {
            cursor.Speed = 10;
            spriteRenderer.flipX = false;
        }

        animator.SetBool("is_diving", true);
        // The collider is off and child 0 is shown for the 1 s dive.
        goalkeeper.GetComponent<Collider2D>().enabled = false;
        goalkeeper.transform.GetChild(0).gameObject.SetActive(true);
        yield return new WaitForSeconds(1f);
        // Ping-pong overflow is restored whatever mode was set before the dive.
        cursor.OverflowControl = BGCcCursorChangeLinear.OverflowControlEnum.PingPong;
        animator.SetBool("is_diving", false);
        isDiving = false;
        cursor.Speed = initialSpeed;
        goalkeeper.GetComponent<Collider2D>().enabled = true;
        goalkeeper.transform.GetChild(0).gameObject.SetActive(false);
        yield return null;
    }

    /// <summary>
    /// Stops a running dive first, so its ending cannot restore speed and the collider after the
    /// game is over.
    /// </summary>
    public void Finish()
    {
        if (divingCoroutine != null)
        {
            StopCoroutine(divingCoroutine);
        }
        isGameEnded = true;
        animator.SetBool("is_game_ended", true);
        cursor.Speed = 0;
        goalkeeper.GetComponent<Collider2D>().enabled = false;
        goalkeeper.transform.GetChild(0).gameObject.SetActive(false);
    }
}
