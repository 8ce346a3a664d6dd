/*
 * Damages an Enemy on layer 6 through hit and leaves a projectileDeath effect on layer 11. Any
 * collision, whatever its layer, destroys the projectile.
 */
using UnityEngine;

public class projectile : MonoBehaviour
{
    public GameObject projectileDeath;
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.layer == 6) 
        {
            collision.gameObject.GetComponent<Enemy>().hit();
            Destroy(gameObject);
        }
        if (collision.gameObject.layer == 11) 
        {
            Instantiate(projectileDeath, this.transform.position, Quaternion.identity);
            Destroy(gameObject);
        }
        Destroy(gameObject);
    }
}
