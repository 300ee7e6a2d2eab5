/*
 * Location button that, on tap, marks itself selected and passes locationId to ChoosePhotoManager,
 * which records the background and moves on to photo selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChooseLocationButton : MonoBehaviour {
    
    public int locationId;
    public ChoosePhotoManager choosePhotoManager;
    public GameObject okIcon;
    bool isSelected = false;

    void Start() {
        isSelected = false;
        UpdateFrontend();

    }

    public void UpdateFrontend() {

    }

    public void ChooseBackground() {
        isSelected = true;
        choosePhotoManager.ChooseBackground(locationId);

    }
}
