/*
 * Runs the bandage minigame as alternating phases. The waitForCross and waitForBandage flags gate
 * the drag scripts. AssignCrossToBand switches to the bandage phase, and bandaCompleta switches
 * back, counts down bandeRequired, and at zero fires _eventAfterWin and reverses the spline
 * cursor. ActivateGameBande fades the two background sprites to greyscale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BansheeGz.BGSpline.Components;

public class MiniGameBandeManager : MonoBehaviour
{
   

    /// <summary>
    /// Both are looked up by name in Start and assigned only when both objects exist.
    /// </summary>
    private SpriteRenderer rendererBackground, rendererBackground2;
    [SerializeField] private float speedGrayscale = 2f;

    /// <summary>
    /// Decremented once per completed band. The win runs when it reaches exactly 0.
    /// </summary>
    [SerializeField] private int bandeRequired = 3;

    [Header("Call other event(s)")]
    public InteractionEvent _eventAfterWin;

    public bool waitForCross = true;
    public bool waitForBandage = false;
   
    public GameObject dragHereObject;
    public BGCcCursorChangeLinear cursor;

    public Transform bandsContainer;

    void Start()
    {
        if(GameObject.Find("BG_train-station-front")!=null && GameObject.Find("Background")!=null)
        {
            rendererBackground = GameObject.Find("Background").GetComponent<SpriteRenderer>();
            rendererBackground2 = GameObject.Find("BG_train-station-front").GetComponent<SpriteRenderer>();
        }
        else
        {
            Debug.LogError("Could not find background");
        }

        dragHereObject.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ActivateGameBande()
    {
        // speedGrayscale is the fade length in seconds, so a larger value means a slower fade.
        StartCoroutine(GrayscaleRoutine(speedGrayscale, true));
    }

    private IEnumerator GrayscaleRoutine(float duration, bool isGreyscale)
    {
        float time = 0;

        while (duration > time)
        {
            // The value ramps from 0 toward 1 over the duration, and is set to 1 after it. For
            // example, with a duration of 2, after 1 second the value is 0.5.
            SetGreyscale(time / duration);

            time += Time.deltaTime;

            yield return null;
        }

        // The loop stops before time reaches the duration, so the last step sets the full value.
        SetGreyscale(1f);
    }

    public void SetGreyscale(float amount = 1f)
    {
        rendererBackground.material.SetFloat("_GrayscaleAmount", amount);
        rendererBackground2.material.SetFloat("_GrayscaleAmount", amount);
    }

    public void AssignCrossToBand(GameObject cross)
    {
        // Checks children in hierarchy order and gives the cross to the first band without one. If
        // every band has a cross, nothing changes and the phase flags stay as they are.
        foreach (Transform band in bandsContainer)
        {
            if (!band.GetComponent<DragDropBandage>().hasCross)
            {
                band.GetComponent<DragDropBandage>().AssignCross(cross);
                dragHereObject.SetActive(false);
                SoundManager.PlaySound(Constants.TAP_SOUND_FX);
                waitForCross = false;
                waitForBandage = true;
                return;
            }
        }
    }

    public void bandaCompleta(GameObject banda)
    {
        StartCoroutine(bandaCompleteCoroutine(banda));
    }

    IEnumerator bandaCompleteCoroutine(GameObject banda)
    {
        if (PlayerConfigManager.IsSoundOn())
        {
            GetComponent<AudioSource>().Play();
        }

        // Runs before the wait, so the count is already lower while the band is still visible.
        bandeRequired--;

        waitForCross = true;
        waitForBandage = false;
       

        dragHereObject.SetActive(true);
        // The finished band stays on screen for one second before it is destroyed.
        yield return new WaitForSeconds(1f);
        Destroy(banda);

        if (bandeRequired == 0)
        {
            if (_eventAfterWin != null)
            {
                _eventAfterWin.Invoke();
            }
             
            // A negative speed moves the cursor back along the spline. PingPong is used for one
            // physics step, then Stop.
            cursor.Speed = -5f;

            cursor.OverflowControl = BGCcCursorChangeLinear.OverflowControlEnum.PingPong;
            yield return new WaitForFixedUpdate();
            cursor.OverflowControl = BGCcCursorChangeLinear.OverflowControlEnum.Stop;
        }

        yield return null;
    }
}
