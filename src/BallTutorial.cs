using UnityEngine;

/// <summary>
/// Swipe hint of the football minigame. Enabling it shows the hint and starts the goalkeeper; the
/// first touch after that hides the hint and disables it again.
/// </summary>
public class BallTutorial : MonoBehaviour
{
    public GoalkeeperPath goalkeeperPath;
    public GameObject hint;

    void OnEnable()
    {
        hint.SetActive(true);
        goalkeeperPath.StartMinigame();
    }

    void Update()
    {
        if (Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Began)
        {
            hint.SetActive(false);
            enabled = false;
        }
    }
}
