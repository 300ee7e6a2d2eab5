/*
 * Tweens a transform's local position and scale, each behind its own flag. Animation moves from
 * the From values to the To values along scaleCurve and posCurve. AnimationEnd runs the End curves
 * and finishes on the From values. Both coroutines count unscaled real time, so they keep running
 * while Time.timeScale is zero. Animation starts by itself from OnEnable or Start when the
 * matching flag is set, or on demand through Show. Hide and both PlayAnimationEnd overloads run
 * the reverse. With showAndHideBack and a positive idleTime, Animation holds the end pose and then
 * plays the return itself.
 */
using System.Collections;
using UnityEngine;

public class AnimatedEntry : MonoBehaviour
{
    [Space(10)]
    [Header("Bools")]
    public bool animatedOnStart;
    /// <summary>
    /// showAndHideBack is read only at the end of Animation, and has no effect unless idleTime is
    /// above zero.
    /// </summary>
    public bool animatedOnEnable, showAndHideBack;

    [Space(10)]
    [Header("Timing")]
    public float delay;
    public float idleTime;
    /// <summary>
    /// Duration in seconds of each return pass, both the one inside Animation and AnimationEnd;
    /// effectTime covers the forward pass.
    /// </summary>
    public float effectTimeBack;
    
    [Space(10)]
    [Header("Scale")]
    public bool animateScale;
    public Vector3 scaleFrom;
    public Vector3 scaleTo;
    /// <summary>
    /// Curves are sampled at progress 0 to 1 and their value is the lerp factor, unclamped, so a
    /// curve value above 1 overshoots scaleTo and one below 0 undershoots scaleFrom.
    /// </summary>
    public AnimationCurve scaleCurve, scaleCurveEnd;

    [Space(10)]
    [Header("Position")]
    public bool animateMove;
    public Vector3 moveFrom;
    public Vector3 moveTo;
    public AnimationCurve posCurve, posCurveEnd;

    public float effectTime = 1.0f;
    Vector3 originalMoveFrom, originalScaleFrom;

    void Awake(){
        originalMoveFrom = moveFrom;
        originalScaleFrom = scaleFrom;
        if (!animatedOnStart)
            SetupVariables();
    }

    void OnEnable()
    {
        if (animatedOnEnable)
        {
            SetupVariables();
            StartCoroutine("Animation");
        }
    }

    void Start()
    {
        if (animatedOnStart)
        {
            SetupVariables();
            StartCoroutine("Animation");
        }
    }

    void SetupVariables()
    {
    }

    public void Show()
    {
        
        // StartCoroutine does not start a coroutine on an inactive object, so the call is skipped
        // then.
        if (gameObject.activeInHierarchy)
            StartCoroutine("Animation");
    }

    public void Hide()
    {
        if (gameObject.activeInHierarchy)
            StartCoroutine("AnimationEnd");
    }

    public void PlayAnimationEnd()
    {
        if (gameObject.activeInHierarchy)
            StartCoroutine("AnimationEnd");
    }

    public void PlayAnimationEnd(Vector3 newFinalPos, Vector3 newFinalScale){
        // Overwrites the start values for good, so this reverse ends at newFinalPos and
        // newFinalScale and any later Animation also starts from them.
        moveFrom = newFinalPos;
        scaleFrom = newFinalScale;
        
        StartCoroutine("AnimationEnd");
    }

    IEnumerator Animation()
    {
        if (animateMove)
            transform.localPosition = moveFrom;
        if (animateScale)
            transform.localScale = scaleFrom;
   
        // Real-time wait, so the delay still passes while the game is paused.
        yield return new WaitForSecondsRealtime(delay);

        float time = 0, perc = 0, lastTime = Time.realtimeSinceStartup;
        do
        {
            // Summing real-time frame gaps gives elapsed time; clamping to 1 ends the loop on the
            // first frame at or past effectTime. With effectTime 1 and frames at 0.4, 0.8 and 1.2
            // s, perc runs 0.4, 0.8, 1.
            time += Time.realtimeSinceStartup - lastTime;
            lastTime = Time.realtimeSinceStartup;
            perc = Mathf.Clamp01(time / effectTime);

            Vector3 currentScale = Vector3.LerpUnclamped(scaleFrom, scaleTo, scaleCurve.Evaluate(perc));
            Vector3 currentPos = Vector3.LerpUnclamped(moveFrom, moveTo, posCurve.Evaluate(perc));

            if (animateMove)
                transform.localPosition = currentPos;

            if (animateScale)
                transform.localScale = currentScale;

            yield return null;

        } while (perc < 1);

        // Snaps to the exact end pose, since a curve's value at 1 need not be exactly 1.
        if (animateMove)
            transform.localPosition = moveTo;

        if (animateScale)
            transform.localScale = scaleTo;

        if (showAndHideBack && idleTime > 0){
            yield return new WaitForSecondsRealtime(idleTime);

            // Reapplies the end pose so the return starts at moveTo and scaleTo even if the
            // transform changed during the idle wait.
            if (animateMove)
                transform.localPosition = moveTo;

            if (animateScale)
                transform.localScale = scaleTo;

            time = 0;
            perc = 0;
            lastTime = Time.realtimeSinceStartup;
            do
            {
                time += Time.realtimeSinceStartup - lastTime;
                lastTime = Time.realtimeSinceStartup;
                perc = Mathf.Clamp01(time / effectTimeBack);

                // This still lerps from→to, so a visible return needs End curves falling from 1 to
                // 0; the snap after the loop lands on the From values either way.
                Vector3 currentScale = Vector3.LerpUnclamped(scaleFrom, scaleTo, scaleCurveEnd.Evaluate(perc));
                Vector3 currentPos = Vector3.LerpUnclamped(moveFrom, moveTo, posCurveEnd.Evaluate(perc));

                if (animateMove)
                    transform.localPosition = currentPos;

                if (animateScale)
                    transform.localScale = currentScale;

                yield return null;

            } while (perc < 1);

            if (animateMove)
                transform.localPosition = moveFrom;

            if (animateScale)
                transform.localScale = scaleFrom;

        }

        yield return null;
    }

    IEnumerator AnimationEnd()
    {
        if (animateMove)
            transform.localPosition = moveTo;

        if (animateScale)
            transform.localScale = scaleTo;

        // Real-time deltas, as in Animation, so the reverse also runs while paused and takes
        // effectTimeBack seconds.
        float time = 0, perc = 0, lastTime = Time.realtimeSinceStartup;
        do
        {
            time += Time.realtimeSinceStartup - lastTime;
            lastTime = Time.realtimeSinceStartup;
            perc = Mathf.Clamp01(time / effectTimeBack);

            Vector3 currentScale = Vector3.LerpUnclamped(scaleFrom, scaleTo, scaleCurveEnd.Evaluate(perc));
            Vector3 currentPos = Vector3.LerpUnclamped(moveFrom, moveTo, posCurveEnd.Evaluate(perc));

            if (animateMove)
                transform.localPosition = currentPos;

            if (animateScale)
                transform.localScale = currentScale;

            yield return new WaitForEndOfFrame();

        } while (perc < 1);

        if (animateMove)
            transform.localPosition = moveFrom;

        if (animateScale)
            transform.localScale = scaleFrom;

        yield return null;
    }
}
