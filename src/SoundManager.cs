/*
 * Surviving singleton that plays effects by index into its AudioSource components, in component
 * order, only while sound is on; Constants holds the indices.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

    private static SoundManager instance;
    public AudioSource[] sounds;

    void Awake () {
        if (instance == null){
            instance = this;
            DontDestroyOnLoad(gameObject);
        } else {
            Destroy(gameObject);
        }

        sounds = GetComponents<AudioSource>();
    }

    public static void PlaySound(int index){
        if (PlayerConfigManager.IsSoundOn()) {
            instance.sounds[index].Play();
        }
    }

}
