using UnityEngine;

/// <summary>
/// Once every collected flier is placed, interactionFinished turns true and the event is invoked once.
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
        if (interactionFinished == false && System.Array.TrueForAll(fliers, flier => flier.isPlaced))
        {
            interactionFinished = true;
            print("corkBoard intraction over");
            if (_eventAfterWin != null)
                _eventAfterWin.Invoke();
        }
    }
}
