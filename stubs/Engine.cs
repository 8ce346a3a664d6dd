// Stand-in for the Unity engine: the frame loop that the host runs, time, input and saved values.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine;

/// <summary>
/// Runs the game one frame at a time; each phase takes the objects that are there when it begins.
/// </summary>
public static class Engine
{
    internal static List<GameObject> objects = new();
    internal static HashSet<GameObject> doomed = new();
    static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new();
    static float unstepped;
    static readonly FrameContext context = new();

    static IEnumerable<T> Enabled<T>() where T : Behaviour => Object.FindObjectsOfType<T>().Where(b => b.enabled);

    public static void RunFrame()
    {
        SynchronizationContext.SetSynchronizationContext(context);
        context.RunPosted();
        Input.NextFrame();
        foreach (Behaviour behaviour in Enabled<Behaviour>().Where(b => !b.started))
        {
            behaviour.started = true;
            behaviour.Begin();
        }
        for (unstepped += Time.deltaTime; unstepped >= Time.fixedDeltaTime; unstepped -= Time.fixedDeltaTime)
        {
            Step();
        }
        Call("Update");
        Remove(o => doomed.Any(d => o.transform.Within(d.transform)));
        doomed.Clear();
        SceneManager.LoadAsked();
    }

    internal static void Remove(Predicate<GameObject> gone)
    {
        foreach (GameObject obj in objects.FindAll(gone))
        {
            obj.destroyed = true;
            obj.components.ForEach(c => c.destroyed = true);
        }
        objects.RemoveAll(o => o.destroyed);
    }

    static void Call(string method)
    {
        foreach (MonoBehaviour script in Enabled<MonoBehaviour>().Where(b => b.started))
        {
            Object.Send(script, method);
        }
    }

    static void Step()
    {
        Call("FixedUpdate");
        foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
        {
            body.position += body.velocity * Time.fixedDeltaTime;
        }
        BoxCollider2D[] boxes = Enabled<BoxCollider2D>().ToArray();
        var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        for (int i = 0; i < boxes.Length; i++)
        {
            now.UnionWith(boxes.Skip(i + 1).Where(boxes[i].Overlaps).Select(other => (boxes[i], other)));
        }
        foreach (var (a, b) in now.Except(touching))
        {
            Touch(a, b, "Enter");
            Touch(b, a, "Enter");
        }
        foreach (var (a, b) in touching.Except(now))
        {
            Touch(a, b, "Exit");
            Touch(b, a, "Exit");
        }
        touching = now;
    }

    static void Touch(BoxCollider2D mine, BoxCollider2D other, string phase)
    {
        bool trigger = mine.isTrigger || other.isTrigger;
        mine.gameObject.SendMessage((trigger ? "OnTrigger" : "OnCollision") + phase + "2D", trigger ? other : new Collision2D { gameObject = other.gameObject });
    }
}

/// <summary>
/// As in Unity, what an await in a script hands back runs on the frame's thread, at the start of
/// the next frame.
/// </summary>
class FrameContext : SynchronizationContext
{
    readonly ConcurrentQueue<(SendOrPostCallback, object)> posted = new();

    public override void Post(SendOrPostCallback callback, object state) => posted.Enqueue((callback, state));

    internal void RunPosted()
    {
        while (posted.TryDequeue(out var post))
        {
            post.Item1(post.Item2);
        }
    }
}

public static class Time
{
    public static float timeScale = 1;
    public static float deltaTime => timeScale / 60;
    public static float fixedDeltaTime => 0.02f;
}

public enum KeyCode { E }

/// <summary>
/// The keyboard and mouse: the host says before each frame which keys ("w", "space", ...) and
/// mouse buttons ("mouse0") are held, and where the mouse is.
/// </summary>
public static class Input
{
    public static HashSet<string> held = new();
    public static Vector3 mousePosition;
    static HashSet<string> last = new();
    static HashSet<string> down = new();

    internal static void NextFrame()
    {
        down = new(held.Except(last));
        last = new(held);
    }

    static float Held(string key, string arrow) => held.Contains(key) || held.Contains(arrow) ? 1 : 0;

    public static float GetAxisRaw(string axis) => axis == "Horizontal" ? Held("d", "right") - Held("a", "left") : Held("w", "up") - Held("s", "down");

    public static bool GetKeyDown(string name) => down.Contains(name);
    public static bool GetKeyDown(KeyCode key) => GetKeyDown(key.ToString().ToLower());
    public static bool GetMouseButton(int button) => held.Contains("mouse" + button);
    public static bool GetMouseButtonDown(int button) => GetKeyDown("mouse" + button);
}

/// <summary>
/// Saved values, kept in a file in the working directory.
/// </summary>
public static class PlayerPrefs
{
    const string file = "PlayerPrefs.txt";

    static Dictionary<string, int> Saved() => File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new();

    public static int GetInt(string key, int defaultValue) => Saved().GetValueOrDefault(key, defaultValue);

    public static void SetInt(string key, int value)
    {
        Dictionary<string, int> saved = Saved();
        saved[key] = value;
        File.WriteAllLines(file, saved.Select(p => p.Key + "=" + p.Value));
    }
}
