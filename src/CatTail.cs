/*
 * Deactivates itself in Start and plays FUSA_SOUND_FX through SoundManager whenever it is enabled.
 */
using UnityEngine;
using static Constants;

public class CatTail : MonoBehaviour
{
    private void Start() 
    {
        gameObject.SetActive(false);    
    }

    private void OnEnable() 
    {
        gameObject.SetActive(true);
        SoundManager.PlaySound(FUSA_SOUND_FX);
    }
}
