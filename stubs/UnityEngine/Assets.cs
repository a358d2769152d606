/*
 * Stand-in for the Unity engine: assets. TextAssets and files come from assets/ (an AssetBundle
 * "X.unity3d" is the folder assets/X.unity3d, each asset a file named after it); art is not
 * shipped, so a missing sprite, clip, texture or prefab is a blank placeholder, unless the host
 * registered a prefab under that name (Engine.RegisterPrefab). WWW reads file:// URLs and paths
 * from disk and makes real HTTP requests otherwise.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] data = new byte[0];
        public TextAsset() { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(string name, byte[] bytes) { this.name = name; data = bytes; }
        public string text { get { var s = Encoding.UTF8.GetString(data); return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s; } }
        public byte[] bytes { get { return data; } }
        public override string ToString() { return text; }
    }

    public class Texture : Object
    {
        public int width { get; set; } = 2;
        public int height { get; set; } = 2;
        public FilterMode filterMode { get; set; }
    }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureFormat { RGBA32 = 4, RGB24 = 3, ARGB32 = 5 }
    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        /// <summary>
        /// Reports success for any non-empty data without decoding it, and the size stays as it
        /// was; Unity decodes PNG or JPG data, resizes the texture and returns false for data it
        /// cannot read.
        /// </summary>
        public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
        public void Apply() { }
        /// <summary>
        /// Always an empty array; Unity returns the texture encoded as PNG.
        /// </summary>
        public byte[] EncodeToPNG() { return new byte[0]; }
    }
    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; } = new Texture2D();
        public Rect rect { get { return new Rect(0, 0, texture.width, texture.height); } }
        public Vector2 pivot { get { return new Vector2(texture.width / 2f, texture.height / 2f); } }
        /// <summary>
        /// The given rect and pivot are dropped, so rect always covers the whole texture and pivot
        /// is its center; Unity keeps the rect and pivot passed in.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, name = texture?.name ?? "" }; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create(texture, rect, pivot); }
    }
    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
        public Shader shader { get; set; }
        public Material() { }
        public Material(Material source) { color = source.color; shader = source.shader; }
        public Material(Shader shader) { this.shader = shader; }
        /// <summary>
        /// The property name is ignored and every call sets color; in Unity only the main color
        /// property changes color.
        /// </summary>
        public void SetColor(string n, Color c) { color = c; }
        public void SetFloat(string n, float v) { }
    }
    public class Shader : Object
    {
        /// <summary>
        /// Never null here; Unity's Shader.Find returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }
    public class Font : Object { }

    public static class Resources
    {
        internal static Object LoadAsset(string dir, string name, Type type)
        {
            type = type ?? typeof(Object);
            var prefab = Engine.Prefab(name) ?? (dir == null ? null : Engine.Prefab(Path.GetFileName(name)));
            if (prefab != null && (type == typeof(Object) || type == typeof(GameObject))) return prefab;
            if (type.IsAssignableFrom(typeof(TextAsset)) && dir != null)
            {
                string d = Path.Combine(dir, Path.GetDirectoryName(name) ?? "");
                string n = Path.GetFileName(name);
                if (Directory.Exists(d))
                    foreach (var f in Directory.GetFiles(d))
                        if (string.Equals(Path.GetFileNameWithoutExtension(f), n, StringComparison.OrdinalIgnoreCase))
                            return new TextAsset(n, File.ReadAllBytes(f));
                if (type == typeof(TextAsset)) return null;
            }
            return Blank(type, Path.GetFileName(name));
        }

        /// <summary>A blank placeholder for art that is not shipped.</summary>
        internal static Object Blank(Type type, string name)
        {
            if (type == typeof(Object) || type == typeof(GameObject))
                return Engine.BuildAsset(() => new GameObject(name));
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type)) return null;
            var o = (Object)Engine.Create(type);
            o.name = name;
            return o;
        }

        static string Root { get { return Path.Combine(Engine.AssetsPath, "Resources"); } }
        public static Object Load(string path) { return LoadAsset(Root, path, null); }
        public static Object Load(string path, Type type) { return LoadAsset(Root, path, type); }
        public static T Load<T>(string path) where T : Object { return (T)LoadAsset(Root, path, typeof(T)); }
        /// <summary>
        /// Always empty; Unity returns every matching asset under the path.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
        public static Object[] LoadAll(string path) { return new Object[0]; }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
        public static void UnloadAsset(Object o) { }
    }

    public class AssetBundle : Object
    {
        internal string dir;
        public static AssetBundle LoadFromFile(string path) { return Directory.Exists(path) ? new AssetBundle { dir = path, name = Path.GetFileName(path) } : null; }
        public Object mainAsset { get { return null; } }
        public bool Contains(string name) { return Directory.GetFiles(dir).Any(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)); }
        public Object LoadAsset(string name) { return Resources.LoadAsset(dir, name, null); }
        public Object LoadAsset(string name, Type type) { return Resources.LoadAsset(dir, name, type); }
        public T LoadAsset<T>(string name) where T : Object { return (T)Resources.LoadAsset(dir, name, typeof(T)); }
        public Object Load(string name) { return LoadAsset(name); }
        public Object Load(string name, Type type) { return LoadAsset(name, type); }
        /// <summary>
        /// Every file becomes a TextAsset, whatever it holds; Unity loads each asset as its own
        /// type.
        /// </summary>
        public Object[] LoadAllAssets() { return Directory.GetFiles(dir).Select(f => (Object)new TextAsset(Path.GetFileNameWithoutExtension(f), File.ReadAllBytes(f))).ToArray(); }
        public T[] LoadAllAssets<T>() where T : Object { return LoadAllAssets().OfType<T>().ToArray(); }
        public void Unload(bool unloadAllLoadedObjects) { }
    }

    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value)); }
        public void AddField(string name, int value) { AddField(name, value.ToString()); }
    }

    /// <summary>WWW: file:// URLs and paths are read from disk (relative ones under assets/), others fetched over HTTP.</summary>
    public class WWW : IDisposable
    {
        static readonly System.Net.Http.HttpClient http = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task task;
        byte[] data;
        string localPath;
        public string url { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return task.IsCompleted; } }
        public float progress { get { return isDone ? 1f : 0f; } }

        public WWW(string url) : this(url, (WWWForm)null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            task = Task.Run(() => Fetch(form));
        }
        /// <summary>
        /// The version is ignored and nothing is cached, unlike Unity.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

        async Task Fetch(WWWForm form)
        {
            try
            {
                if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    var r = form == null ? await http.GetAsync(url) : await http.PostAsync(url, new System.Net.Http.FormUrlEncodedContent(form.fields));
                    data = await r.Content.ReadAsByteArrayAsync();
                    if (!r.IsSuccessStatusCode) error = ((int)r.StatusCode) + " " + r.ReasonPhrase;
                    return;
                }
                string p = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? url.Substring(7) : url;
                if (!Path.IsPathRooted(p) && !File.Exists(p) && !Directory.Exists(p)) p = Path.Combine(Engine.AssetsPath, p);
                localPath = p;
                if (Directory.Exists(p)) data = new byte[0];
                else if (File.Exists(p)) data = File.ReadAllBytes(p);
                else error = "Couldn't open file " + p;
            }
            catch (Exception e) { error = e.GetBaseException().Message; }
        }
        void Wait() { task.Wait(); }
        public byte[] bytes { get { Wait(); return data ?? new byte[0]; } }
        public string text { get { Wait(); return data == null ? "" : Encoding.UTF8.GetString(data); } }
        public int bytesDownloaded { get { return bytes.Length; } }
        /// <summary>
        /// The downloaded bytes are not decoded: this is a blank texture named after the URL; Unity
        /// builds the texture from the image data.
        /// </summary>
        public Texture2D texture { get { Wait(); return new Texture2D { name = url }; } }
        public Texture2D textureNonReadable { get { return texture; } }
        public AudioClip audioClip { get { Wait(); return new AudioClip { name = url }; } }
        public AssetBundle assetBundle { get { Wait(); return localPath == null ? null : AssetBundle.LoadFromFile(localPath); } }
        public void LoadImageIntoTexture(Texture2D tex) { }
        public void Dispose() { }
    }
}
