/*
 * Runs the closing scene: it puts the statue sprites in place, fades in, and lets the player tap
 * four objects to open their info panels. Update raycasts touches and left clicks against the tags
 * Ball, FirstStatueTrigger, PAINTER_TAG and CAT_TAG. A hit disables Pan, opens the matching panel
 * and sets that object's flag. The cat responds only once the other three flags are set. Any click
 * closes all panels and enables Pan again, and once all four flags are set, a click starts the
 * fade to the main menu.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using static Constants;
using static GameManager;
using static PlayerConfigManager;

public class Final : MonoBehaviour
{
    public GameObject ballPanel;
    public GameObject statuePanel;
    public GameObject painterPanel;
	public GameObject catPanel;
    public bool ballInteraction;
    public bool statueInteraction;
    public bool painterInteraction;
	public bool catInteraction;
    public bool done;
    public Image transitionPanel;
    public GameObject statue;
    void Start()
    {
        PlayerConfigManager.Initialize();

        SpriteRenderer right, left, center;
        right = statue.transform.GetChild(0).GetComponent<SpriteRenderer>();
        left = statue.transform.GetChild(1).GetComponent<SpriteRenderer>();
        center = statue.transform.GetChild(2).GetComponent<SpriteRenderer>();
        // Child order matters: child 0 gets GetSprite(0) as the right part, child 1 the left and
        // child 2 the center.
        right.sprite = GetSprite(0);  // right
        left.sprite = GetSprite(1);   // left
        center.sprite = GetSprite(2); // center
        StartCoroutine(FadeIn());
    }

    // Update is called once per frame
    void Update()
    {
        // Closing runs before the hit checks below, so a click on a tagged object closes the open
        // panel and opens the new one in the same frame.
        if (Input.GetMouseButtonDown(0) && !done)
        {
            // Pan comes from a static import; it is enabled here and disabled whenever a panel
            // opens.
            Pan.enabled = true;
            ballPanel.SetActive(false);
            statuePanel.SetActive(false);
            painterPanel.SetActive(false);
            catPanel.SetActive(false);

            // All four flags must already be set by earlier clicks, so the fade starts on the
            // click that closes the cat panel, not on the one that opens it.
            if (painterInteraction && statueInteraction && ballInteraction && catInteraction)
            {
                // Applying transition, next scenario

                done = true;
                // done stops later clicks from closing panels or starting the fade again.
                StartCoroutine(FadeOutToMainMenu());
            }

        }


        if (!ballInteraction)
        {
            // Each object is handled once: after its flag is set this block is skipped and further
            // taps on it do nothing.
            if (Input.touches.Length > 0)
            {
                Vector2 pos = Input.touches[0].position;
                RaycastHit2D hitInformation = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(pos), Vector2.zero);
                if (hitInformation.collider != null && hitInformation.collider.tag.Equals("Ball"))
                {
                    Pan.enabled = false;
                    ballPanel.SetActive(true);
                    ballInteraction = true;
                }
            }


            if (Input.GetMouseButtonDown(0))
            {
                RaycastHit2D hitInformation = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if (hitInformation.collider != null && hitInformation.collider.tag.Equals("Ball"))
                {
                    Pan.enabled = false;
                    ballPanel.SetActive(true);
                    ballInteraction = true;
                }
            }
        }
        if (!statueInteraction)
        {
            if (Input.touches.Length > 0)
            {
                Vector2 pos = Input.touches[0].position;
                RaycastHit2D hitInformation = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(pos), Vector2.zero);
                if (hitInformation.collider != null && hitInformation.collider.tag.Equals("FirstStatueTrigger"))
                {
                    Pan.enabled = false;
                    statuePanel.SetActive(true);
                    statueInteraction = true;
                }
            }

            if (Input.GetMouseButtonDown(0))
            {
                RaycastHit2D hitInformation = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if (hitInformation.collider != null && hitInformation.collider.tag.Equals("FirstStatueTrigger"))
                {
                    Pan.enabled = false;
                    statuePanel.SetActive(true);
                    statueInteraction = true;
                }
            }
        }

        if (!painterInteraction)
        {
            if (Input.touches.Length > 0)
            {
                Vector2 pos = Input.touches[0].position;
                RaycastHit2D hitInformation = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(pos), Vector2.zero);
                if (hitInformation.collider != null && hitInformation.collider.tag.Equals(PAINTER_TAG))
                {
                    Pan.enabled = false;
                    painterPanel.SetActive(true);
                    painterInteraction = true;
                }
            }

            if (Input.GetMouseButtonDown(0))
            {
                RaycastHit2D hitInformation = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if (hitInformation.collider != null && hitInformation.collider.tag.Equals(PAINTER_TAG))
                {
                    Pan.enabled = false;
                    painterPanel.SetActive(true);
                    painterInteraction = true;
                }
            }
        }
		// Requiring the other three flags makes the cat the last object the player can open.
		if (painterInteraction && statueInteraction && ballInteraction && !catInteraction)
        {
            if (Input.touches.Length > 0)
            {
                Vector2 pos = Input.touches[0].position;
                RaycastHit2D hitInformation = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(pos), Vector2.zero);
                if (hitInformation.collider != null && hitInformation.collider.tag.Equals(CAT_TAG))
                {
                    Pan.enabled = false;
                    catPanel.SetActive(true);
                    catInteraction = true;
                }
            }

            if (Input.GetMouseButtonDown(0))
            {
                RaycastHit2D hitInformation = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if (hitInformation.collider != null && hitInformation.collider.tag.Equals(CAT_TAG))
                {
                    Pan.enabled = false;
                    catPanel.SetActive(true);
                    catInteraction = true;
                }
            }
        }
    }
    IEnumerator FadeIn()
    {
        Color aux = transitionPanel.color;
        // Alpha steps from 1.0 down to 0.0 in 11 steps 0.05 s apart.
        for (int i = 10; i >= 0; i--)
        {
            transitionPanel.color = new Color(aux.r, aux.g, aux.b, i / 10.0f);
            yield return new WaitForSeconds(0.05f);
        }
    }
    IEnumerator FadeOutToMainMenu()
    {
        Color aux = transitionPanel.color;
        // Alpha rises from 0 to 1 over about half a second before MAIN_SCENE_INDEX loads.
        for (int i = 0; i <= 10; i++)
        {
            transitionPanel.color = new Color(aux.r, aux.g, aux.b, i / 10.0f);
            yield return new WaitForSeconds(0.05f);
        }
        SceneManager.LoadScene(MAIN_SCENE_INDEX);
    }
}
