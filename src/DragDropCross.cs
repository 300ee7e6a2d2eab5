/*
 * A cross piece the player drags while the manager's waitForCross flag is set, until it is
 * assigned. Start picks target mode or avoid mode the same way as the bandage. The trigger
 * callbacks set correctPos, and OnMouseUp fires _eventAfterWin on success or returns the cross to
 * where the press began. A correct drop leaves the cross where it was released, with no snap or
 * reparenting. AssignCrossToBand ends the cross's own interaction and hands the object to the
 * manager, which attaches it to a free bandage.
 */
using UnityEngine;

public class DragDropCross : MonoBehaviour
{
    //where the item should be placed
    [Header("Components")]
    [SerializeField][Tooltip("Win if moved here. Leave empty if does not apply")]
    private GameObject correctPositionObj; 
    [SerializeField] private string correctTag;
    [SerializeField][Tooltip("Win if moved anywhere other then here. Leave empty if does not apply")]
    private GameObject wrongPositionObj; 
    [SerializeField] private bool canMoveFreely;

    //called after win
    [Header("Call other event(s)")]
    public InteractionEvent _eventAfterWin;
    [SerializeField] private bool destroyAfterInterval;
    [SerializeField] private float interval = 2f;
    /// <summary>
    /// Cleared by a correct drop, but the win block below does not check it again.
    /// </summary>
    [SerializeField] private bool canDrag = true;    //if the asset has can be dragged after win

    Camera cam;
    bool dragTo;
    bool correctPos;
    
    Vector3 initialPosition;

    float mZCoord;

    public MiniGameBandeManager manager;

    /// <summary>
    /// Once true, the mouse handlers and the enter trigger ignore all input.
    /// </summary>
    public bool isAssigned = false;


    void Start()
    {
        cam = Camera.main;

        //checks if the object has to be dragged to a specific location or avoid another one
        if (correctPositionObj != null || correctTag != null)
        {
            dragTo = true;
        }
        if (wrongPositionObj != null)
        {
            // Checked second, so wrongPositionObj overrides a configured target.
            dragTo = false;
        }

        mZCoord = cam.WorldToScreenPoint(gameObject.transform.position).z;
    }

    private void Update()
    {
       
    }

  
    private void OnMouseDown()
    {
        if(!isAssigned && manager.waitForCross)
        {
            initialPosition = transform.position;
            // The depth is refreshed on each press so dragging matches the current position.
            mZCoord = cam.WorldToScreenPoint(gameObject.transform.position).z;
        }
    }

    private void OnMouseDrag()
    {
        if (!isAssigned && manager.waitForCross)
        {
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
        if (!isAssigned && manager.waitForCross)
        {
            // There is no canDrag check here, so each correct release fires the event again and
            // may schedule Destroy again.
            if (correctPos && !canMoveFreely)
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


            // On success the cross stays where it was dropped. Only a miss sends it back.
            if (dragTo && !canMoveFreely)
            {
                if (!correctPos)
                {
                    transform.position = initialPosition;
                }
            }
            else if (!dragTo && !canMoveFreely)
            {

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
        if (!isAssigned && manager.waitForCross && dragTo)
        {
            // Either the exact object or any object with correctTag counts, and the hit object
            // becomes the stored target.
            if (collision.gameObject == correctPositionObj || collision.gameObject.CompareTag(correctTag))
            {
                correctPositionObj = collision.gameObject;
                correctPos = true;
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (!isAssigned && manager.waitForCross && !dragTo)
        {
            // In avoid mode, leaving wrongPositionObj is the success condition.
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
    /// Projects the mouse onto the cross's plane using the depth saved at press time.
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

    public void MakeDraggable()
    {
        canDrag = true;
    }

    /// <summary>
    /// The flag and the collider are turned off before the manager reparents the cross, so no mouse
    /// or trigger callback on the cross acts after that.
    /// </summary>
    public void AssignCrossToBand()
    {
        isAssigned = true;
        GetComponent<Collider2D>().enabled = false;
        manager.AssignCrossToBand(gameObject);
    }
}
