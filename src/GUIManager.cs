/*
 * Runs the in-level interface: the options menu, the level bar with its back-to-map button, a
 * full-screen fader and the level-completed photo card. Start hides every panel, and ShowLevelGUI
 * shows the bar only outside a fixed set of scene names. When a level ends, ShowPhoto fades the
 * card in with the level's sprite. ConfirmLevelCompleted fades the card out, plays the cat sound
 * and animation, then loads the map scene. The fades yield on WaitForFixedUpdate, so they advance
 * in game time and stall while Time.timeScale is zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GUIManager : MonoBehaviour {

    /// <summary>
    /// Fader alpha changes by fadeSpeed per second, so a full fade takes about a third of a second.
    /// </summary>
    float fadeSpeed = 3f;
    public Canvas canvas;
    public GameObject optionsMenu, levelGUI, levelCompletedGUI, transitionFader, backToMapButton, catAnimation;
    public bool isOptionsMenuOpen = false;
    public GameObject photo;

    void Start() {
        Initialize();
    }

    void Initialize() {
        HideAllCanvases();
    }

    public void HideAllCanvases() {
        isOptionsMenuOpen = false;
        optionsMenu.SetActive(false);
        levelGUI.SetActive(false);
        levelCompletedGUI.SetActive(false);
        catAnimation.SetActive(false);
    }

    public void ShowOptionsMenu() {
        SoundManager.PlaySound(Constants.TAP_SOUND_FX);
        // Hides the bar before opening the menu; HideOptionsMenu turns the bar back on directly,
        // without ShowLevelGUI's scene checks or the back-to-map refresh.
        HideLevelGUI();
        isOptionsMenuOpen = true;
        optionsMenu.SetActive(true);
   }

    public void HideOptionsMenu() {
        SoundManager.PlaySound(Constants.TAP_SOUND_FX);
        levelGUI.SetActive(true);
        isOptionsMenuOpen = false;
        optionsMenu.SetActive(false);
    }

    public void ShowLevelGUI() {
        // The bar is hidden in four scenes matched by exact name; any other scene shows it.
        if (SceneManager.GetActiveScene().name != "0_Intro") {
            if (SceneManager.GetActiveScene().name != "00_TitleScreen") {
                if (SceneManager.GetActiveScene().name != "_FindCat") {
                    if (SceneManager.GetActiveScene().name != "_PhotoExhibition") {
                        levelGUI.SetActive(true);
                        StartCoroutine(CheckBackToMapButton());
                    } else {
                        levelGUI.SetActive(false);
                    }
                } else {
                    levelGUI.SetActive(false);
                }
            } else {
                levelGUI.SetActive(false);
            }
        } else {
            levelGUI.SetActive(false);
        }
    }

    IEnumerator CheckBackToMapButton() {
        // Waits one physics step before setting the button. When reached from ShowLevelGUI, the
        // _FindCat and _PhotoExhibition tests cannot match, so only _MapScene hides the button
        // there.
        yield return new WaitForFixedUpdate();
        if ((SceneManager.GetActiveScene().name == "_MapScene") || (SceneManager.GetActiveScene().name == "_FindCat") || (SceneManager.GetActiveScene().name == "_PhotoExhibition")) {
            backToMapButton.SetActive(false);
        }
        else {
            backToMapButton.SetActive(true);
        }
        yield return null;
    }

    public void HideLevelGUI() {
        levelGUI.SetActive(false);
    }

    public void FadeIn() {
        StartCoroutine(FadeInCoroutine());
    }

    IEnumerator FadeInCoroutine() {
        transitionFader.gameObject.SetActive(true);
        float alpha = 0;
        do {
            // Alpha is written before the loop test, so it can pass 1 for a step before the final
            // write pins it; with 0.02 s physics steps, each step adds 0.06.
            alpha += Time.deltaTime * fadeSpeed;
            transitionFader.GetComponent<CanvasGroup>().alpha = alpha;
            yield return new WaitForFixedUpdate();
        } while (alpha <= 1f);
        transitionFader.GetComponent<CanvasGroup>().alpha = 1;
        yield return null;
    }

    public void FadeOut() {
        StartCoroutine(FadeOutCoroutine());
    }

    IEnumerator FadeOutCoroutine() {
        // Activates the fader first so the fade is visible even if the fader was hidden, and
        // deactivates it once fully transparent.
        transitionFader.gameObject.SetActive(true);
        float alpha = 1;
        do {
            alpha -= Time.deltaTime * fadeSpeed;
            transitionFader.GetComponent<CanvasGroup>().alpha = alpha;
            yield return new WaitForFixedUpdate();
        } while (alpha >= 0f);
        transitionFader.GetComponent<CanvasGroup>().alpha = 0;
        transitionFader.gameObject.SetActive(false);
        yield return null;

    }

    public void ShowPhoto(Sprite newSprite) {
        StartCoroutine(FadeInLevelCompleted(newSprite));
    }

    IEnumerator FadeInLevelCompleted(Sprite newSprite) {

        HideLevelGUI();
        // The photo is set before the card becomes visible, so the previous sprite never shows.
        photo.GetComponent<Image>().sprite = newSprite;
        float alpha = 0;
        levelCompletedGUI.GetComponent<CanvasGroup>().alpha = 0;
        levelCompletedGUI.SetActive(true);

        do {
            // Clamped, so the loop ends exactly at 1 after about one second of game time.
            alpha += Time.deltaTime;
            alpha = Mathf.Clamp01(alpha);
            levelCompletedGUI.GetComponent<CanvasGroup>().alpha = alpha;
            yield return new WaitForFixedUpdate();
        } while (alpha < 1f);
        levelCompletedGUI.GetComponent<CanvasGroup>().alpha = 1;
        // The camera sound plays only once the card is fully shown.
        SoundManager.PlaySound(Constants.CAMERA_TAP_SOUND_FX);

        yield return null;
    }

    IEnumerator FadeOutLevelCompleted() {

        float alpha = 1;
        do {
            alpha -= Time.deltaTime;
            alpha = Mathf.Clamp01(alpha);
            levelCompletedGUI.GetComponent<CanvasGroup>().alpha = alpha;
            yield return new WaitForFixedUpdate();
        } while (alpha > 0f);
        levelCompletedGUI.GetComponent<CanvasGroup>().alpha = 0;
        levelCompletedGUI.SetActive(false);

        yield return null;
    }

    public void HidePhoto() {
        StartCoroutine(FadeOutLevelCompleted());
    }

    public void ConfirmLevelCompleted() {
        StartCoroutine(ConfirmLevelCompletedCoroutine());
    }

    /// <summary>
    /// Fades the photo out and waits 2 s, then plays the cat sound. The cat animation is skipped on
    /// the find-cat scene. Then the map loads.
    /// </summary>
    IEnumerator ConfirmLevelCompletedCoroutine() {
        SoundManager.PlaySound(Constants.TAP_SOUND_FX);
        // HidePhoto runs as its own coroutine, so its fade-out of about one second overlaps the 2
        // s wait below.
        HidePhoto();
        yield return new WaitForSeconds(2);
        SoundManager.PlaySound(Constants.MIAO_SOUND_FX);
        if ( SceneManager.GetActiveScene().name != "_FindCat" ) {
            catAnimation.SetActive(true);
            // Leaves the cat animation its time before the map loads.
            yield return new WaitForSeconds(4);
        }
        SceneManager.LoadScene(Constants.MAP_SCENE_INDEX);
    }

}
