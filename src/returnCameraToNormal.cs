using UnityEngine;

/// <summary>
/// Once interactionFinished is true, the event is invoked on every frame, not just once.
/// </summary>
public class returnCameraToNormal : MonoBehaviour {
    [Header("Call other event(s)")]
    public InteractionEvent _eventAfterWin;
    private DragDropWinterGarden[] fliers;
    private bool interactionFinished = false;

	// Use this for initialization
	void Start () {
        // Collects the draggable fliers under this object when the scene starts.
        fliers = GetComponentsInChildren<DragDropWinterGarden>();
    }
	
	// Update is called once per frame
	void Update () {
        if (interactionFinished == true)
        {
            print("corkBoard intraction over");
            if (_eventAfterWin != null)
                _eventAfterWin.Invoke();
        }
    }
}
