/*
 * A clickable map node that asks mapManager to load its scene once. The static interactable flag
 * is shared by every node, reset in Awake, and blocks all further clicks after the first.
 */
using UnityEngine;

public class MapElement : MonoBehaviour
{
    public MapManager mapManager;

    public int sceneIndex;
    public bool isCompleted;
    public static bool interactable;

    public Sprite completedSprite;

    void Awake()
    {
        interactable = true;
    }

    public void Complete()
    {
        isCompleted = true;
        GetComponent<SpriteRenderer>().sprite = completedSprite;
    }

    void OnMouseDown()
    {
        if(!isCompleted && interactable)
        {
            interactable = false;
            mapManager.LoadLevel(sceneIndex);
        }
    }
}
