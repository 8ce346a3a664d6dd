/*
 * Update reads movement and mouse input, sets animator parameters, runs a timed dash that disables
 * the collider, refills the stamina bar, and calls GameManager.GameOver once health runs out.
 * FixedUpdate aims the body at the mouse, fires the weapon on a physics-step counter, and moves
 * the body. Touching a layer 6 object costs one health and removes that enemy, while touching a
 * Coin-tagged object adds to CoinCount.
 */
using System;
using UnityEngine;

public class playerMovment : MonoBehaviour
{
    public float maxHealth = 20f;
    public float currentHealth;

    public PointlessToyGun weapon;

    public float moveSpeed = 5f;
    public Rigidbody2D rb;

    private Vector2 movement;
    private Vector2 old_movement;
    private Vector2 mouse_pos;

    private bool walking;

    public GameObject coinParticle;

    public float gunMax = 30;

    public int CoinCount;

    public Animator anim;

    public float gun;

    public SpriteRenderer the_peice;

    public float activeMoveSpeed;
    public float dashSpeed;
    public bool canDie = true;
    public float dashLength = .5f;
    public float dashCooldown = 1f;

    private float dashCounter;
    private float dashCooldownCounter;

    private float dashVisMax;
    private float dashVisTime;
    public BoxCollider2D boxCollider;

    public HealthBar healthBar;
    public HealthBar staminaBar;

    private void Start()
    {
        activeMoveSpeed = moveSpeed;
        currentHealth = maxHealth;
        healthBar.SetMaxHealth(maxHealth);
        dashVisMax = dashCooldown;
        staminaBar.SetMaxHealth(dashVisMax);
    }

    // Update is called once per frame
    private void Update()
    {
        mouse_pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        movement.x = Input.GetAxisRaw("Horizontal");
        movement.y = Input.GetAxisRaw("Vertical");
        // Diagonal input (1,1) becomes about (0.707,0.707), so diagonal movement is no faster than
        // straight movement.
        movement.Normalize();

        // old_movement keeps the last non-zero direction snapped to one axis, with horizontal
        // winning, so idle animations keep facing it. For example, (0.707,-0.707) stores
        // (0.707,0).
        if (movement.x != 0)
        {
            old_movement.x = movement.x;
            old_movement.y = 0;
        }
        else if (movement.y != 0) 
        {
            old_movement.y = movement.y;
            old_movement.x = 0;
        }
        anim.SetFloat("x", movement.x);
        anim.SetFloat("y", movement.y);

        anim.SetFloat("old_x", old_movement.x);
        anim.SetFloat("old_y", old_movement.y);

        if (movement.x != 0 || movement.y != 0)
        {
            walking = true;
        }
        else
        {
            walking = false;
        }
        anim.SetBool("walking", walking);
        // A dash starts only when neither a dash nor its cooldown is running.
        if (Input.GetKeyDown("space") && dashCooldownCounter <= 0 && dashCounter <= 0) 
        {
            activeMoveSpeed = dashSpeed;
            dashCounter = dashLength;
            canDie = false;
            // With the collider off, no enemy collisions and so no damage can happen during the
            // dash.
            boxCollider.enabled = false;
        }

        if (dashCounter > 0) 
        {
            dashCounter -= Time.deltaTime;
            // With dashLength 0.5 and dashCooldown 1, the dash lasts about 0.5 s, and the next one
            // is allowed about 1 s after it ends.
            if (dashCounter <= 0) 
            {
                activeMoveSpeed = moveSpeed;
                dashCooldownCounter = dashCooldown;
                canDie = true;
                boxCollider.enabled = true;
            }
        }
        // dashVisTime drops to 0 during a dash and climbs back toward dashVisMax, which equals
        // dashCooldown. The stamina bar only shows it while the cooldown runs.
        if (canDie == false)
        {
            dashVisTime = 0;
        }
        else if (dashVisTime < dashVisMax) 
        {
            dashVisTime += Time.deltaTime;
        }
        if (dashCooldownCounter > 0) 
        {
            dashCooldownCounter -= Time.deltaTime;
            staminaBar.SetHealth(dashVisTime);
        }

        // GameOver is called again every frame for as long as health stays at or below zero.
        if (currentHealth <= 0)
        {
            //Die
            GameObject.FindGameObjectWithTag("GM").GetComponent<GameManager>().GameOver();
        }
    }

    private void FixedUpdate()
    {
        Vector2 lookDir = mouse_pos - rb.position;
        // Subtracting 90 degrees aligns the sprite's up axis with the aim direction; a mouse
        // directly to the right gives 0 - 90 = -90.
        float angle = Mathf.Atan2(lookDir.y, lookDir.x) * Mathf.Rad2Deg - 90f;
        rb.rotation = angle;
        // gun counts physics steps, not seconds: with gunMax 30, it fills after 30 steps and fires
        // on the next one. At Unity's default 0.02 s step, that is at most one shot every 0.62 s.
        if (gun >= gunMax)
        {
            if (Input.GetMouseButton(0))
            {
                weapon.fire();
                gun = 0f;
            }
        }
        else
        {
            gun += 1;
        }
        //Movement
        if (walking == true)
        {
            rb.MovePosition(rb.position + movement * activeMoveSpeed * Time.fixedDeltaTime);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Layer 6 objects are expected to carry Enemy. Die(false) removes the enemy without a coin
        // or healing.
        if (collision.gameObject.layer == 6)
        {
            currentHealth--;
            healthBar.SetHealth(currentHealth);
            collision.gameObject.GetComponent<Enemy>().Die(false);
        }
        if (collision.gameObject.tag == "Coin")
        {
            Transform currCoin = collision.transform;
            Instantiate(coinParticle, currCoin.position, Quaternion.identity);
            CoinCount += 1;
            Destroy(collision.gameObject);
        }
    }
}
