// Stand-in for the Unity engine: objects, their components and the transform hierarchy.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

#pragma warning disable CS0660, CS0661 // Equals stays the reference's, as in Unity.
public class Object
{
    const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    internal bool destroyed;

    /// <summary>
    /// As in Unity, a destroyed object equals null.
    /// </summary>
    public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);

    /// <summary>
    /// Copies the original with its children; fields that pointed at the original's parts point at
    /// the copy's own.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copies = new Dictionary<Object, Object>();
        foreach (GameObject part in Engine.objects.Where(o => o.transform.Within(original.transform)).ToList())
        {
            // Shallow copies: fields holding lists or dictionaries, such as an Animator's events,
            // stay shared between original and copy, whereas Unity copies such serialized fields.
            var copy = (GameObject)part.MemberwiseClone();
            copy.components = part.components.Select(c => (Component)c.MemberwiseClone()).ToList();
            copies[part] = copy;
            part.components.Zip(copy.components).ToList().ForEach(pair => copies[pair.First] = pair.Second);
            Engine.objects.Add(copy);
        }
        foreach (Object copy in copies.Values)
        {
            for (System.Type type = copy.GetType(); type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(Members | BindingFlags.DeclaredOnly))
                {
                    if (field.GetValue(copy) is Object value && copies.TryGetValue(value, out Object own))
                    {
                        field.SetValue(copy, own);
                    }
                }
            }
        }
        var root = (GameObject)copies[original];
        root.transform.SetParent(null);
        root.transform.position = position;
        root.transform.rotation = rotation;
        // The copy is always made active here; Unity keeps the original's active state, so its
        // copy of an inactive prefab would stay inactive.
        root.SetActive(true);
        return root;
    }

    public static void Destroy(GameObject obj) => Engine.doomed.Add(obj);

    public static T[] FindObjectsOfType<T>() => Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();

    public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();

    internal static void Send(object target, string method, params object[] args) => target.GetType().GetMethod(method, Members)?.Invoke(target, args);
}

public class GameObject : Object
{
    public string name;
    public string tag;
    public int layer;
    public Transform transform;
    internal List<Component> components = new();

    /// <summary>
    /// A prefab is a GameObject kept inactive: it never runs, and Instantiate makes active copies.
    /// </summary>
    public bool activeSelf { get; private set; } = true;

    internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    /// <summary>
    /// Only sets the flag; no OnEnable or OnDisable is sent, as Unity would send.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;

    /// <summary>
    /// No Awake or OnEnable runs on adding, unlike Unity; scripts only get Start, from Engine.
    /// </summary>
    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

    internal void SendMessage(string method, params object[] args)
    {
        foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
        {
            Send(script, method, args);
        }
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public bool CompareTag(string tag) => gameObject.tag == tag;
}

public class Behaviour : Component
{
    public bool enabled = true;
    internal bool started;

    internal virtual void Begin() { }
}

public class MonoBehaviour : Behaviour
{
    internal override void Begin() => Send(this, "Start");
}

public class Transform : Component
{
    public Transform parent { get; private set; }
    public Vector3 localPosition;
    Quaternion localRotation;

    /// <summary>
    /// Keeps localPosition, so the world position moves with the new parent; Unity's
    /// SetParent(parent) keeps the world position instead.
    /// </summary>
    public void SetParent(Transform parent) => this.parent = parent;

    internal bool Within(Transform ancestor) => this == ancestor || (parent != null && parent.Within(ancestor));

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
        set => localPosition = parent == null ? value : Quaternion.Euler(0, 0, -parent.rotation.angle) * (value - parent.position);
    }

    public Quaternion rotation
    {
        get => parent == null ? localRotation : parent.rotation * localRotation;
        set => localRotation = parent == null ? value : Quaternion.Euler(0, 0, value.angle - parent.rotation.angle);
    }

    public Vector3 up => rotation * new Vector3(0, 1, 0);
}
