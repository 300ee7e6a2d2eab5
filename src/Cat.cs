/*
 * Each method clears one jump flag on this object's Animator, then reports the end of the jump to
 * the intro manager.
 */
using UnityEngine;

public class Cat : MonoBehaviour
{
    public IntroManager introManager;
    public void EndJump_1()
    {
        GetComponent<Animator>().SetBool("jump1", false);
        introManager.CatEndJump();
    }

    public void EndJump_2()
    {
        GetComponent<Animator>().SetBool("jump2", false);
        introManager.CatEndJump();
    }
}
