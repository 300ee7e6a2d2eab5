/*
 * Drives the photo exhibition screens in turn: background panel, photo panel, then the built
 * exhibition, with the final panel as an overlay. Location buttons set chosenBackgroundIndex and
 * jump straight to the photo panel. Photo buttons add and remove entries in two parallel lists,
 * ids and sprites, capped at three with the oldest dropped. ConfirmPhotos hands the sprites to
 * GameManager and SetupExhibition shows the chosen background with one photo slot per pick.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChoosePhotoManager : MonoBehaviour {

    public GameObject chooseBackgroundPanel, choosePhotosPanel;
    public Transform photosButtons;
    public GameObject finalPanel;
    public Scrollbar choosePhotosScrollbar;
    public Transform locationButtons, backgroundsContainer, photoPositionsContainer;
    int chosenBackgroundIndex;
    /// <summary>
    /// Kept index-aligned with chosenSprites by AddPhoto; RemovePhoto removes from each list by
    /// value, first match only.
    /// </summary>
    List<int> chosenPhotos;
    List<Sprite> chosenSprites;

	void Start () {
        chosenPhotos = new List<int>();
        chosenSprites = new List<Sprite>();
        choosePhotosScrollbar.value = 0 ;
        chooseBackgroundPanel.SetActive(true);
        choosePhotosPanel.SetActive(false);
        finalPanel.SetActive(false);
    }

    public void ChooseBackground(int newBackgroundIndex) {
        SoundManager.PlaySound(Constants.TAP_SOUND_FX);
        chosenBackgroundIndex = newBackgroundIndex;
        ConfirmBackground();
    }

    public void AddPhoto(int photoId, Sprite sprite) {
        SoundManager.PlaySound(Constants.TAP_SOUND_FX);
        chosenPhotos.Add(photoId);
        chosenSprites.Add(sprite);
        // A fourth pick drops the oldest id and sprite, then unticks the button holding that id.
        // Picks 5, 7, 9 then 2 leave 7, 9, 2 and button 5 unselected. Its UnselectPhoto calls back
        // into RemovePhoto, which then finds neither entry.
        if (chosenPhotos.Count > 3){
            int idToHide = chosenPhotos[0];
            chosenPhotos.RemoveAt(0);
            chosenSprites.RemoveAt(0);
            foreach(Transform t in photosButtons){
                if (t.GetComponent<ChoosePhotoButton>().photoId == idToHide){
                    t.GetComponent<ChoosePhotoButton>().UnselectPhoto();
                }
            }
        }
    }

    public void RemovePhoto(int photoId, Sprite sprite) {
        chosenPhotos.Remove(photoId);
        chosenSprites.Remove(sprite);
    }

    public void ConfirmBackground() {
        chooseBackgroundPanel.SetActive(false);
        choosePhotosPanel.SetActive(true);
        choosePhotosScrollbar.value = 0;
        choosePhotosScrollbar.SetValueWithoutNotify(0);
    }

    public void ConfirmPhotos() {
        SoundManager.PlaySound(Constants.TAP_SOUND_FX);
        chooseBackgroundPanel.SetActive(false);
        choosePhotosPanel.SetActive(false);
        // The picked photos, in order, are the ones GameManager keeps for the final statue.
        foreach(Sprite sprite in chosenSprites){
            GameManager.SetSprite(sprite);
        }
        SetupExhibition();
    }

    public void SetupExhibition() {
        foreach(Transform t in backgroundsContainer){
            t.gameObject.SetActive(false);
        }
        backgroundsContainer.GetChild(chosenBackgroundIndex).gameObject.SetActive(true);
        // The first child of the chosen background holds the photo slots. Slot i gets
        // chosenSprites[i] on its first child's SpriteRenderer, so a background needs at least as
        // many slots as picks.
        photoPositionsContainer = backgroundsContainer.GetChild(chosenBackgroundIndex).GetChild(0);
        foreach(Transform t in photoPositionsContainer){
            t.gameObject.SetActive(false);
        }

        int totalNumbersOfPhotos = chosenPhotos.Count;
        for (int i = 0; i < totalNumbersOfPhotos; i++){
            photoPositionsContainer.GetChild(i).gameObject.SetActive(true);
            photoPositionsContainer.GetChild(i).GetChild(0).GetComponent<SpriteRenderer>().sprite = chosenSprites[i];
        }

        if (PlayerConfigManager.IsSoundOn()){
            GetComponent<AudioSource>().Play();
        }
    }

    public void ShowFinal() {
        SoundManager.PlaySound(Constants.TAP_SOUND_FX);
        finalPanel.SetActive(true);
    }

    public void ExitGame() {
        SoundManager.PlaySound(Constants.TAP_SOUND_FX);
        Application.Quit();
    }

    public void Continue() {
        SoundManager.PlaySound(Constants.TAP_SOUND_FX);
        finalPanel.SetActive(false);
    }
}
