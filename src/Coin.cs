/*
 * Moves toward the Player-tagged object every frame. Once start_time seconds have passed, it adds
 * one to that player's CoinCount and destroys itself.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
    private Transform playerPos;
    private playerMovment pm;
    public float speed = 10;
    public float start_time = 25;
    private float time;

    // Start is called before the first frame update
    private void Start()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        pm = player.GetComponent<playerMovment>();
        playerPos = player.GetComponent<Transform>();
        time = 0;
    }

    // Update is called once per frame
    private void Update()
    {
        // With the default start_time of 25, the coin is credited on the first frame after about
        // 25 seconds of scaled time. While Time.timeScale is 0, both the timer and the movement
        // stand still.
        if (time >= start_time) 
        {
            pm.CoinCount++;
            Destroy(gameObject);
        }
        else 
        {
            time += Time.deltaTime;
        }
        transform.position = Vector2.MoveTowards(this.transform.position, playerPos.position, speed * Time.deltaTime);
    }
}
