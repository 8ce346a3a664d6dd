// Stand-in for the Unity engine: the components src/ uses, without rendering, sound or real physics.
using System.Collections.Generic;

namespace UnityEngine;

public class Camera : Behaviour
{
    public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

    public Vector3 ScreenToWorldPoint(Vector3 position) => position;
}

/// <summary>
/// Keeps the values it is given. Its clips have no frames: a clip's events, the names of the
/// methods it calls on the scripts of this object, run when its trigger is set; the "Entry" clip's
/// run when the Animator starts.
/// </summary>
public class Animator : Behaviour
{
    public Dictionary<string, string[]> events = new();
    Dictionary<string, object> values = new();

    internal override void Begin() => Play("Entry");

    void Play(string clip)
    {
        foreach (string method in events.GetValueOrDefault(clip, []))
        {
            gameObject.SendMessage(method);
        }
    }

    public void SetTrigger(string name)
    {
        values[name] = true;
        Play(name);
    }

    public void SetFloat(string name, float value) => values[name] = value;
    public void SetBool(string name, bool value) => values[name] = value;
    public float GetFloat(string name) => (float)values.GetValueOrDefault(name, 0f);
    public bool GetBool(string name) => (bool)values.GetValueOrDefault(name, false);
}

public class SpriteRenderer : Behaviour
{
    Color shown = new(1, 1, 1, 1);

    public Color color
    {
        get => shown;
        set => shown = destroyed ? throw new System.ObjectDisposedException(nameof(SpriteRenderer)) : value;
    }
}

public class ParticleSystem : Component
{
    public bool isPlaying { get; private set; }

    public void Play() => isPlaying = true;
}

public class AudioSource : Behaviour
{
    public float pitch = 1;
    public bool isPlaying { get; private set; }

    public void Play() => isPlaying = true;
}

public enum ForceMode2D { Impulse }

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float mass = 1;

    public Vector2 position
    {
        get => transform.position;
        set => transform.position = value;
    }

    public float rotation
    {
        set => transform.rotation = Quaternion.Euler(0, 0, value);
    }

    public void MovePosition(Vector2 position) => this.position = position;

    public void AddForce(Vector2 force, ForceMode2D mode) => velocity += force * (1 / mass);
}

public class Collider2D : Behaviour
{
    public bool isTrigger;
}

public class BoxCollider2D : Collider2D
{
    public Vector2 size = new(1, 1);

    internal bool Overlaps(BoxCollider2D other)
    {
        Vector2 gap = transform.position - other.transform.position;
        return System.Math.Abs(gap.x) < (size.x + other.size.x) / 2 && System.Math.Abs(gap.y) < (size.y + other.size.y) / 2;
    }
}

public class Collision2D
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
}
