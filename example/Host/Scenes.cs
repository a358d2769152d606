/*
 * The scene builders the start registers: in Unity the engine loads the scenes that hold these
 * scripts; here each builder creates the objects a scene holds, with the project's components on
 * them, the inspector values the code needs and the button bindings the scene makes. One file a
 * scene under Scenes/; the scene names of the games are those of assets' gamedata table.
 */
using UnityEngine;
using UnityEngine.UI;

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
            RegisterPlatform();
            RegisterGame40();
            RegisterStripper();
            RegisterG49();
            RegisterG50();
        }

        static partial void RegisterGame40();
        static partial void RegisterStripper();
        static partial void RegisterG49();
        static partial void RegisterG50();

        /// <summary>A new object under a parent (or at the root), with the given components added.</summary>
        public static GameObject Make(string name, Transform parent = null, params System.Type[] components)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (var t in components) go.AddComponent(t);
            return go;
        }

        /// <summary>The scene of this game is set to the NoNetwork mode (option --nonetwork).</summary>
        public static NetworkType NetworkOf(int gameNo, NetworkType scene)
        {
            return System.Array.IndexOf(Settings.NoNetwork.Split(','), gameNo.ToString()) >= 0 ? NetworkType.NoNetwork : scene;
        }

        /// <summary>A child with a Text showing the given text.</summary>
        public static Text Label(string name, Transform parent, string text = "")
        {
            var t = Make(name, parent, typeof(Text)).GetComponent<Text>();
            t.text = text;
            return t;
        }

        /// <summary>The object, switched off (as a scene saves a hidden panel).</summary>
        public static GameObject Off(GameObject go) { go.SetActive(false); return go; }
    }
}
