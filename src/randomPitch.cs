using System;
using UnityEngine;

/// <summary>
/// Varies pitch by up to 10% either way so repeated sounds differ.
/// </summary>
public class randomPitch : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        AudioSource a = GetComponent<AudioSource>();
        a.pitch = UnityEngine.Random.Range(.9f, 1.1f);
    }
}
