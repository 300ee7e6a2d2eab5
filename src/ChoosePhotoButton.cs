/*
 * Photo thumbnail button that toggles its photo in and out of ChoosePhotoManager's picked list,
 * passing its id and its own Image sprite, and shows okIcon while selected. Buttons with photoId 3
 * or less select themselves on Start, so those photos begin picked.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChoosePhotoButton : MonoBehaviour {
    
    public int photoId;
    public ChoosePhotoManager choosePhotoManager;
    public GameObject okIcon;
    bool isSelected = false;

    void Start() {
        if (photoId <= 3) { 
            SelectPhoto();
        }
        UpdateFrontend();

    }

    public void UpdateFrontend() {
        if (isSelected) {
            okIcon.SetActive(true);
        }
        else {
            okIcon.SetActive(false);
        }
    }

    public void TogglePhoto() {
        if (isSelected) {
            UnselectPhoto();
        }
        else {
            SelectPhoto();
        }
    }

    public void SelectPhoto() {
        isSelected = true;
        choosePhotoManager.AddPhoto(photoId, GetComponent<Image>().sprite);
        UpdateFrontend();
    }

    public void UnselectPhoto() {
        isSelected = false;
        choosePhotoManager.RemovePhoto(photoId, GetComponent<Image>().sprite);
        UpdateFrontend();
    }
}
