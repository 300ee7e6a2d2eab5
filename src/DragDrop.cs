/*
 * Lets the object be dragged with the mouse at its own screen depth and reacts when it is
 * released. In dragTo mode, entering a trigger tagged correctTag marks the position correct; on
 * release the object snaps and is parented there, or returns to where the drag began. When
 * wrongPositionObj is set, leaving that trigger marks success and the object stays where dropped.
 * A correct release invokes _eventAfterWin and clears canDrag until MakeDraggable is called; with
 * canMoveFreely the event fires on every release.
 */
using UnityEngine;

public class DragDrop : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Win if moved here. Leave empty if does not apply")]
    [Header("Components")]
    private GameObject correctPositionObj;
    [SerializeField] private string correctTag;

    [SerializeField]
    [Tooltip("Win if moved anywhere other then here. Leave empty if does not apply")]
    private GameObject wrongPositionObj;
    [SerializeField] private bool canMoveFreely;
    [SerializeField]
    [Header("Call other event(s)")]
    public InteractionEvent _eventAfterWin;
    [SerializeField] private bool destroyAfterInterval;
    [SerializeField] private float interval = 2;
    [SerializeField] private bool canDrag = true;
    Camera cam;

    /// <summary>
    /// True means the object must be dropped onto correctTag, false means it must be moved off
    /// wrongPositionObj; Start gives wrongPositionObj priority when both are set.
    /// </summary>
    bool dragTo;
    bool correctPos;
    Vector3 initialPosition;
    /// <summary>
    /// The object's screen-space depth, so ScreenToWorldPoint returns a point on the object's own
    /// plane.
    /// </summary>
    float mZCoord;
    // Start is called before the first frame update
    void Start()
    {
        cam = Camera.main;
        if (correctPositionObj != null || correctTag != null)
        {
            dragTo = true;
        }
        if (wrongPositionObj != null)
        {
            dragTo = false;
        }
        mZCoord = cam.WorldToScreenPoint(gameObject.transform.position).z;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnMouseDown()
    {
        initialPosition = this.transform.position;
        // Depth is read again on each press in case the object or camera moved since Start.
        mZCoord = cam.WorldToScreenPoint(gameObject.transform.position).z;
    }

    void OnMouseDrag()
    {
        if (canMoveFreely)
        {
            this.transform.position = GetMouseWorldPos();
            Debug.Log("dragging");
        }
        else if (canDrag)
        {
            // After a win canDrag is false, so the object stays put unless canMoveFreely is set.
            this.transform.position = GetMouseWorldPos();
            Debug.Log("dragging");
        }
    }

    void OnMouseUp()
    {
        // Win handling runs before the snap below, once until MakeDraggable is called. With
        // destroyAfterInterval the object is destroyed interval seconds later, 2 by default.
        if (correctPos && !canMoveFreely && canDrag)
        {
            canDrag = false;
            if (_eventAfterWin != null)
            {
                _eventAfterWin.Invoke();
            }
            Debug.Log("Event happens");
            if (destroyAfterInterval)
            {
                Destroy(gameObject, interval);
            }
        }
        if (dragTo && !canMoveFreely)
        {
            if (correctPos)
            {
                this.transform.position = correctPositionObj.transform.position;
                gameObject.transform.parent = correctPositionObj.transform;
                Debug.Log("correct position");
            }
            else
            {
                this.transform.position = initialPosition;
                Debug.Log("wrong position");
            }
        }
        else if (!dragTo && !canMoveFreely)
        {
            if (!correctPos)
            {
                this.transform.position = initialPosition;
                Debug.Log("wrong position");
            }
            else
            {
                Debug.Log("correct position");
            }
        }

        else if (canMoveFreely)
        {
            if (_eventAfterWin != null)
            {
                _eventAfterWin.Invoke();
            }
            Debug.Log("Event happens");
        }
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        print(collision.gameObject);
        // The tagged object entered becomes the snap target; leaving it clears correctPos.
        if (dragTo && collision.gameObject.CompareTag(correctTag))
        {

            correctPositionObj = collision.gameObject;
            correctPos = true;

        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (!dragTo)
        {
            // Leaving wrongPositionObj counts as success, and nothing in this class sets
            // correctPos back to false in this mode.
            if ((collision.gameObject == wrongPositionObj))
            {
                correctPos = true;
            }
        }
        else if (collision.gameObject == correctPositionObj)
        {
            correctPos = false;
        }

    }
    Vector3 GetMouseWorldPos()
    {
        //pixel coordinates
        Vector3 mousePoint = Input.mousePosition;
        //z coordinate of game object on screen
        mousePoint.z = mZCoord;
        //Convert it to world points
        return cam.ScreenToWorldPoint(mousePoint);
    }

    /// <summary>
    /// Re-enables dragging, which also lets the next correct release invoke _eventAfterWin again.
    /// </summary>
    public void MakeDraggable()
    {
        canDrag = true;
    }
}
