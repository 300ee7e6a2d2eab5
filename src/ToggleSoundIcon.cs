/*
 * Sets its Image to onIcon or offIcon every frame from the sound setting, so it follows any
 * toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleSoundIcon : MonoBehaviour{

    public Sprite onIcon, offIcon;

    void Start() {

    }

    void Update() {
        if (PlayerConfigManager.IsSoundOn()) {
            GetComponent<Image>().sprite = onIcon;
        } else {
            GetComponent<Image>().sprite = offIcon;
        }
    }
}
