/*
 * Counts player interactions in a level. When the count reaches amountOfInteractions, it runs the
 * completion sequence: fix the camera through PanAndZoom, enable objectsToEnable after 2 s, then
 * show the level's photo through GUIManager. Start plays the call-cat sound for non-negative level
 * indexes, and this object's own AudioSource when sound is on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelManager : MonoBehaviour {
    public int _levelIndex,
        amountOfInteractions;
    public Sprite photo;
    int interactionsCounter = 0;
    public GameObject[] objectsToEnable;

    void Start() {
        if (_levelIndex >= 0)
            SoundManager.PlaySound(Constants.CALL_CAT_SOUND_FX);
        
        if (GetComponent<AudioSource>() != null && PlayerConfigManager.IsSoundOn())
            GetComponent<AudioSource>().Play();
    }

    void Update() {

   }

    public void SetLevelAsCompleted() {
        // With no objects to enable, completion does nothing, not even the photo.
        if (objectsToEnable != null && objectsToEnable.Length > 0)
            StartCoroutine(CompleteLevelCoroutine());
    }

    IEnumerator CompleteLevelCoroutine(){
        FindObjectOfType<PanAndZoom>().FixCameraTo(11, new Vector2(-4.74f, 4.23f));
        yield return new WaitForSeconds(2f);
        foreach(GameObject obj in objectsToEnable){
            obj.SetActive(true);
        }

        // The level's photo fades in 4 s after the objects are enabled.
        yield return new WaitForSeconds(4f);
        FindObjectOfType<GUIManager>().ShowPhoto(photo);

        yield return new WaitForSeconds(2f);

        if (_levelIndex != 4){
            yield return null;
        }
    }

    public void IncreaseInteractionCounter() {
        interactionsCounter++;
        if (interactionsCounter == this.amountOfInteractions) {
            SetLevelAsCompleted();
        }

    }

}
