/*
 * Sets its Image to onIcon or offIcon every frame from the music setting, so it follows any
 * toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleMusicIcon : MonoBehaviour {

    public Sprite onIcon, offIcon;

	void Start () {
		
	}
	
	void Update () {
		if (PlayerConfigManager.IsMusicOn()){
            GetComponent<Image>().sprite = onIcon;
        } else {
            GetComponent<Image>().sprite = offIcon;
        }
	}
}
