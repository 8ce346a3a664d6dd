using UnityEngine;

/// <summary>
/// Counts frames rather than seconds, so lifetime depends on frame rate: 1001 frames is about 17
/// seconds at 60 fps.
/// </summary>
public class DestroySelf : MonoBehaviour
{
    private float time;
    private float TimeMax = 1000;
    // Start is called before the first frame update
    void Start()
    {
        time = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (time > TimeMax) 
        {
            Destroy(gameObject);
            return;
        }
        time++;
    }
}
