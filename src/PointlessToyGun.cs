/*
 * Spawns the projectile prefab at firePoint with its rotation and gives its Rigidbody2D one
 * impulse of fireForce along firePoint's up direction.
 */
using UnityEngine;

public class PointlessToyGun : MonoBehaviour
{
    public GameObject prjectilePrefabe;
    public Transform firePoint;
    public float fireForce = 20f;

    public void fire()
    {
        GameObject bullet = Instantiate(prjectilePrefabe, firePoint.position, firePoint.rotation);
        Rigidbody2D rb = bullet.GetComponent<Rigidbody2D>();

        rb.AddForce(firePoint.up * fireForce, ForceMode2D.Impulse);
    }
}
