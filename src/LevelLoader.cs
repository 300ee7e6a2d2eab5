/*
 * Plays a short interstitial: it fades the panel from opaque to clear, holds, fades back to
 * opaque, then loads destinationScene. Its own AudioSource plays at volume 0.2 only when sounds
 * are on, and is stopped before the load.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelLoader : MonoBehaviour
{
    public Image transitionPanel;
    public int destinationScene;

    public void Start()
    {
        PlayerConfigManager.Initialize();

        if(PlayerConfigManager.IsSoundOn())
        {
            GetComponent<AudioSource>().volume = 0.2f;
            GetComponent<AudioSource>().Play();
        }

        StartCoroutine(FadeAndLoad());
    }

    IEnumerator FadeAndLoad()
    {
        Color current = transitionPanel.color;
        for(int t = 10; t >= 0; t--)
        {
            transitionPanel.color = new Color(current.r, current.g, current.b, t / 10.0f);
            yield return new WaitForSeconds(0.05f);
        }

        // Each fade takes 11 steps of 0.05 s, so the whole sequence lasts about 0.55 + 5 + 0.55 =
        // 6.1 s.
        yield return new WaitForSeconds(5.0f);

        for(int t = 0; t <= 10; t++)
        {
            transitionPanel.color = new Color(current.r, current.g, current.b, t / 10.0f);
            yield return new WaitForSeconds(0.05f);
        }

        GetComponent<AudioSource>().Stop();

        SceneManager.LoadScene(destinationScene);
    }
}
