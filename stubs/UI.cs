// Stand-in for the Unity engine: the UI, TextMeshPro and scene names src/ uses.
using System;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        public float maxValue;
        float shown;

        public float value
        {
            get => shown;
            set => shown = Math.Clamp(value, 0, maxValue);
        }
    }
}

namespace TMPro
{
    public class TMP_Text : Behaviour
    {
        public string text;

        public void SetText(string text) => this.text = text;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>
    /// The host registers the scenes in build order, each a name and the code that builds its
    /// objects; the first loads at once, and a scene asked for loads at the end of the frame.
    /// </summary>
    public static class SceneManager
    {
        static (string name, Action build)[] scenes;
        static int active;
        static int? asked;

        public static void Register(params (string name, Action build)[] buildOrder)
        {
            scenes = buildOrder;
            Load(0);
        }

        public static void LoadScene(int index) => asked = index;
        public static void LoadScene(string name) => asked = Array.FindIndex(scenes, s => s.name == name);
        public static Scene GetActiveScene() => new() { name = scenes[active].name };

        internal static void LoadAsked()
        {
            if (asked is int index)
            {
                Load(index);
            }
        }

        static void Load(int index)
        {
            asked = null;
            active = index;
            Engine.Remove(o => true);
            scenes[index].build();
        }
    }
}

