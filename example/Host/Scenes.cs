/*
 * The scene builders the start registers: in Unity the engine loads the scenes that hold these
 * scripts; here each builder creates the objects a scene holds, with the project's components on
 * them, the inspector values the code needs and the button bindings the scene makes.
 */
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        public static Settings Settings = new Settings();

        /// <summary>Registers every scene and prefab and loads the Login scene.</summary>
        public static void Start(Settings settings)
        {
            Register(settings);
            Engine.LoadScene("Login");
        }

        public static void Register(Settings settings)
        {
            Settings = settings;
            Engine.AssetsPath = settings.Assets;
        }
    }
}
