/*
 * Public effect actions. They play a particle burst with sound and a camera-shake trigger,
 * sound-only variants, load scene build index 1, or spawn the player prefab here and hide the
 * fakePlayer sprite.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayParticle : MonoBehaviour
{
    public ParticleSystem ps;
    public AudioSource a_s;
    public AudioSource alt_a_s;
    public Animator cameraShake;
    public GameObject player;
    public SpriteRenderer fakePlayer;

    public void Play()
    {
        ps.Play();
        a_s.Play();
        cameraShake.SetTrigger("Shake");
    }

    public void PlayNoPart()
    {
        a_s.Play();
        cameraShake.SetTrigger("Shake");
    }
    public void PlaySmall()
    {
        alt_a_s.Play();
    }

    public void NextLevel()
    {
        // Index 1 refers to the scene order in the build settings.
        SceneManager.LoadScene(1);
    }
    
    public void Create_Player()
    {
        Instantiate(player, this.transform.position, Quaternion.identity);
        fakePlayer.enabled = false;
    }

}
