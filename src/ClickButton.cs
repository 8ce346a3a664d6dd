/*
 * Shows the pressE prompt while any collider is inside this trigger. Only while the Player-tagged
 * collider is inside does pressing E fire the animator's "click" trigger and hide the prompt.
 */
using UnityEngine;

public class ClickButton : MonoBehaviour
{
    private bool canPressButton;
    public Animator anim;
    public GameObject pressE;

    // Update is called once per frame
    private void Update()
    {
        // GetKeyDown is true only on the frame E goes down, so holding the key fires the trigger
        // once.
        if (canPressButton && Input.GetKeyDown(KeyCode.E)) 
        {
            anim.SetTrigger("click");
            pressE.SetActive(false);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        pressE.SetActive(true);
        if (collision.CompareTag("Player")) 
        {
            canPressButton = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        pressE.SetActive(false);
        if (collision.CompareTag("Player"))
        {
            canPressButton = false;
        }
    }
}
