using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Map scene: marks the nodes of completed levels, then fades into the scene a node asks for.
/// </summary>
public class MapManager : MonoBehaviour
{
    public Image transitionPanel;
    // Indexed by GameManager level: 0 winter garden, 1 football camp, 2 station, 3 piazza.
    public MapElement[] mapElements;

    void Start()
    {
        for (int level = 0; level < mapElements.Length; level++)
        {
            if (GameManager.IsLevelCompleted(level))
                mapElements[level].Complete();
        }

        StartCoroutine(FadeIn());
    }

    public void LoadLevel(int sceneIndex)
    {
        StartCoroutine(FadeOutAndLoad(sceneIndex));
    }

    IEnumerator FadeIn()
    {
        Color current = transitionPanel.color;
        for (int t = 10; t >= 0; t--)
        {
            transitionPanel.color = new Color(current.r, current.g, current.b, t / 10.0f);
            yield return new WaitForSeconds(0.05f);
        }
    }

    IEnumerator FadeOutAndLoad(int sceneIndex)
    {
        Color current = transitionPanel.color;
        for (int t = 0; t <= 10; t++)
        {
            transitionPanel.color = new Color(current.r, current.g, current.b, t / 10.0f);
            yield return new WaitForSeconds(0.05f);
        }

        SceneManager.LoadScene(sceneIndex);
    }
}
