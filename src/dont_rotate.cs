/*
 * Forces zero world rotation every frame, whatever rotated the object.
 */
using UnityEngine;

public class dont_rotate : MonoBehaviour
{
    private void Update()
    {
        transform.rotation = Quaternion.identity;
    }
}
