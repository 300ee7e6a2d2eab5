/*
 * Clicking starts the train station's last interaction, but only when eventsCompleted equals 2.
 */
using UnityEngine;

public class StartingCansInteractable : MonoBehaviour
{
    [SerializeField] private TrainStationManager trainStationManagerReference;

    private void OnMouseDown()
    {
        if(trainStationManagerReference.eventsCompleted == 2)
        {
            trainStationManagerReference.SetUpLastInteraction();
        }
    }
}
