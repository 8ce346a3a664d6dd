/*
 * Chases the player. Each hit call takes one health, spawns a hit effect, shakes the camera and
 * briefly whitens the sprites. Death spawns a death effect and, when requested, a coin and one
 * point of player healing.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    private Transform playerPos;
    public GameObject enemyDeath;
    public GameObject enemyHit;
    private float Health;
    private CameraShake shake;
    public GameObject coin;
    public Color topColorWhite;
    public Color bottomColorWhite;
    public SpriteRenderer top;
    public SpriteRenderer bottom;
    public bool Dead = false;

    public float speed = 15;
    public float MaxHealth = 3;
    // Start is called before the first frame update
    private void Start()
    {
        Dead = false;
        playerPos = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        Health = MaxHealth;
        shake = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraShake>();
    }

    /// <summary>
    /// The method returns to its caller at the await, and the saved colors are put back about 50 ms
    /// later.
    /// </summary>
    public async void hit()
    {
        // Die sets Dead, so any hit arriving before the destroyed object disappears is ignored.
        if (!Dead) 
        {
            Health--;
            Instantiate(enemyHit, transform.position, Quaternion.identity);
            shake.Shake();
            // With MaxHealth 3, the third hit brings Health to 0 and calls Die(true).
            if (Health <= 0)
            {
                Die(true);
            }
            else if (top != null && bottom != null)
            {
                // The current colors are captured before whitening so the flash can restore them.
                Color topColor = top.color;
                Color bottomColor = bottom.color;
                top.color = new Color(.9f, .9f, .9f, 1);
                bottom.color = new Color(1, 1, 1, 1);
                await Task.Delay(50);
                // Touching the player or a scene reload may have destroyed the enemy meanwhile.
                if (top != null && bottom != null)
                {
                    top.color = topColor;
                    bottom.color = bottomColor;
                }
            }
        }
    }

    /// <summary>
    /// playerMovment calls this with false when the enemy touches the player, so that death drops
    /// no coin and gives no healing.
    /// </summary>
    public void Die(bool shouldDropCoins) 
    {
        Instantiate(enemyDeath, transform.position, Quaternion.identity);
        if (shouldDropCoins) 
        {
            Instantiate(coin, transform.position, Quaternion.identity);
            playerMovment playerMovment = FindObjectOfType<playerMovment>();
            // Healing is capped: currentHealth 19 with maxHealth 20 becomes 20, and at 20 nothing
            // changes.
            if (playerMovment.currentHealth < playerMovment.maxHealth)
            {
                playerMovment.currentHealth++;
                playerMovment.healthBar.SetHealth(playerMovment.currentHealth);
            }
        }
        Destroy(gameObject);
        shake.Shake();
        Dead = true;
    }

    // Update is called once per frame
    private void Update()
    {
        // MoveTowards moves at most speed * deltaTime per frame and never overshoots; for example,
        // 15 * 0.02 gives 0.3 units.
        transform.position = Vector2.MoveTowards(this.transform.position, playerPos.position, speed * Time.deltaTime);
    }
}
