using UnityEngine;

/// <summary>
/// Needs an Animator on the same object with a "Shake" trigger.
/// </summary>
public class CameraShake : MonoBehaviour
{
    private Animator anim;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    public void Shake() 
    {
        anim.SetTrigger("Shake");
    }
}
