/*
 * A bandage piece the player can drag only after a cross is attached to it (hasCross) and while
 * the manager's waitForBandage flag is set. Start picks the mode: target mode when a correct
 * object or tag is set, avoid mode when wrongPositionObj is set. OnMouseDown stores the start
 * position and screen depth. OnMouseDrag moves the piece at that depth. The 2D trigger callbacks
 * set correctPos, and OnMouseUp reads it to fire _eventAfterWin and snap to the target, or to send
 * the piece back. The manager calls AssignCross, which parents the cross and toggles the collider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DragDropBandage : MonoBehaviour
{
    //where the item should be placed
    [Header("Components")]
    [SerializeField] [Tooltip("Win if moved here. Leave empty if does not apply")]
    private GameObject correctPositionObj;     
    /// <summary>
    /// Any collider with this tag also counts as the target, and a match replaces
    /// correctPositionObj, so the snap goes to the last matched object.
    /// </summary>
    [SerializeField] private string correctTag;
    [SerializeField] [Tooltip("Win if moved anywhere other then here. Leave empty if does not apply")]
    private GameObject wrongPositionObj;   
    /// <summary>
    /// When true, the piece never snaps back, canDrag is ignored, and every release fires
    /// _eventAfterWin.
    /// </summary>
    [SerializeField] private bool canMoveFreely;

    //called after win
    [Header("Call other event(s)")]
    public InteractionEvent _eventAfterWin;
    [SerializeField] private bool destroyAfterInterval;
    [SerializeField] private float interval = 2f;
    [SerializeField] private bool canDrag = true;    //if the asset has can be dragged after win

    public MiniGameBandeManager manager;
    Camera cam;
    /// <summary>
    /// True means target mode (drop inside the target), false means avoid mode (leave
    /// wrongPositionObj).
    /// </summary>
    bool dragTo;
    /// <summary>
    /// Written only by the trigger callbacks and read on release.
    /// </summary>
    bool correctPos;
    
    Vector3 initialPosition;

    /// <summary>
    /// Screen-space depth of the piece, so the dragged piece stays at the same distance from the
    /// camera.
    /// </summary>
    float mZCoord;

    /// <summary>
    /// Set by AssignCross. Every mouse handler and the enter trigger check it first.
    /// </summary>
    public bool hasCross = false;


    private void Start()
    {
        cam = Camera.main;

        //checks if the object has to be dragged to a specific location or avoid another one
        if (correctPositionObj != null || correctTag != null)
        {
            dragTo = true;
        }
        // This check runs second, so when both a target and wrongPositionObj are set, avoid mode
        // wins.
        if (wrongPositionObj != null)
        {
            dragTo = false;
        }

        mZCoord = cam.WorldToScreenPoint(gameObject.transform.position).z;
    }

    private void Update()
    {

    }

  
    private void OnMouseDown()
    {
        if (hasCross && manager.waitForBandage)
        {
            initialPosition = transform.position;
            // The depth is read again on each press because the piece may have been moved or
            // reparented since Start.
            mZCoord = cam.WorldToScreenPoint(gameObject.transform.position).z;
        }
    }

    private void OnMouseDrag()
    {
        if (hasCross && manager.waitForBandage)
        {
            // Both branches move the piece the same way. A free-moving piece keeps moving even
            // after canDrag was cleared.
            if (canMoveFreely)
            {
                transform.position = GetMouseWorldPos();
            }
            else if (canDrag)
            {
                transform.position = GetMouseWorldPos();
            }
        }
    }

    private void OnMouseUp()
    {
        if (hasCross && manager.waitForBandage)
        {
            // A correct drop locks further dragging until MakeDraggable is called, then fires the
            // follow-up event once.
            if (correctPos && !canMoveFreely && canDrag)
            {
                canDrag = false;

                //starts the TAP interaction
                if (_eventAfterWin != null)
                {
                    _eventAfterWin.Invoke();
                }
               
                //whether the gameObject should disappear or not (once the action is completed)
                if (destroyAfterInterval)
                {
                    Destroy(gameObject, interval);
                }

            }


            // Target mode either snaps onto the target or returns the piece to where the press
            // began.
            if (dragTo && !canMoveFreely)
            {
                if (correctPos)
                {
                    transform.position = correctPositionObj.transform.position;
                    // Reparenting makes the bandage follow the target from now on.
                    gameObject.transform.parent = correctPositionObj.transform;
                }
                else
                {
                    transform.position = initialPosition;
                }
            }
            else if (!dragTo && !canMoveFreely)
            {

                // Avoid mode returns the piece only if it never left wrongPositionObj.
                if (!correctPos)
                {
                    transform.position = initialPosition;
                }
            }

            else if (canMoveFreely)
            {
                //starts the TAP interaction
                if (_eventAfterWin != null)
                {
                    _eventAfterWin.Invoke();
                }
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (hasCross && dragTo && manager.waitForBandage)
        {
            if (collision.gameObject == correctPositionObj || collision.gameObject.CompareTag(correctTag))
            {
                // Stores whatever tagged object was hit, so OnMouseUp snaps to it.
                correctPositionObj = collision.gameObject;
                correctPos = true;
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (hasCross && !dragTo && manager.waitForBandage)
        {
            // Leaving the area to avoid counts as success.
            if (collision.gameObject == wrongPositionObj)
            {
                correctPos = true;
            }
        }
        // Leaving the target again takes the correct position back.
        else if (dragTo && collision.gameObject == correctPositionObj)
        {
            correctPos = false;
        }
    }

    /// <summary>
    /// Sets z to the stored depth so ScreenToWorldPoint returns a point on the piece's own plane.
    /// </summary>
    Vector3 GetMouseWorldPos()
    {
        //Pixel coordinates (x, y)
        var mousePoint = Input.mousePosition;

        //z coordinate of game object on screen
        mousePoint.z = mZCoord;

        //Convert it to world points
        return cam.ScreenToWorldPoint(mousePoint);
    }

    /// <summary>
    /// Called by MiniGameBandeManager.AssignCrossToBand on the first band that has no cross.
    /// </summary>
    public void AssignCross(GameObject cross)
    {
        cross.transform.parent = transform;
        // Centres the cross on the bandage so the two move as one.
        cross.transform.localPosition = Vector3.zero;       
        
        hasCross = true;
        StartCoroutine(AssignCrossCoroutine());
    }

    /// <summary>
    /// Switching the collider on, off and on across three physics steps drops and rebuilds its
    /// contacts. The trigger callbacks can then fire for colliders it already overlaps, now that
    /// hasCross is true.
    /// </summary>
    IEnumerator AssignCrossCoroutine()
    {
        GetComponent<Collider2D>().enabled = true;

        yield return new WaitForFixedUpdate();

        GetComponent<Collider2D>().enabled = false;

        yield return new WaitForFixedUpdate();

        GetComponent<Collider2D>().enabled = true;

        yield return new WaitForFixedUpdate();

        
    }

    /// <summary>
    /// This is the only way to clear the lock that a correct drop sets in OnMouseUp.
    /// </summary>
    public void MakeDraggable()
    {
        canDrag = true;
    }
}
