/*
 * Each frame, shows offIcon while vibration is off and hides it while IsVibrationOn reports it on.
 */
using UnityEngine;
using UnityEngine.UI;
using static PlayerConfigManager;
using static GameManager;
using UnityEngine.SceneManagement;

public class ToggleVibrationIcon : MonoBehaviour
{
    public GameObject offIcon;
    void Start(){  }

    void Update()
    {
        if(IsVibrationOn()){
            offIcon.SetActive(false);
            return;
        }
        offIcon.SetActive(true);
    }

}
