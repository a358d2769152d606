/*
 * Stand-in for the Unity engine: the engine components src/ uses (audio, Animator, renderers,
 * Canvas, Camera, 2D colliders) and SceneManagement. No sound or picture is made: they keep the
 * state their callers set. Animator clips are art, so the host declares the few clip events and
 * StateMachineBehaviours the code waits on (Animator.Declare) and the stand-in fires them in time.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        float len = 1f;
        public float length { get { return len; } set { len = value; } }
        public int samples { get { return (int)(len * 44100); } }
        public int frequency { get { return 44100; } }
        public int channels { get { return 2; } }
    }

    public sealed class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
        public static float volume { get; set; } = 1f;
    }

    public sealed class AudioSource : Behaviour
    {
        float startedAt = -1f;
        public AudioClip clip { get; set; }
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public float time { get; set; }
        public float priority { get; set; }
        public float spatialBlend { get; set; }
        public bool ignoreListenerPause { get; set; }
        public bool isPlaying
        {
            get
            {
                if (startedAt < 0 || !enabled || Time.time < startedAt) return false;
                if (loop) return true;
                return clip != null && Time.time - startedAt < clip.length;
            }
        }
        public void Play() { startedAt = Time.time; }
        /// <summary>
        /// The delay is ignored and play starts at once; Unity delays by that many samples at 44.1
        /// kHz.
        /// </summary>
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { startedAt = Time.time + delay; }
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
        public void Stop() { startedAt = -1f; }
        /// <summary>
        /// Pause forgets the position, so UnPause restarts from the beginning; Unity resumes where
        /// the clip was paused.
        /// </summary>
        public void Pause() { startedAt = -1f; }
        public void UnPause() { Play(); }
        public static void PlayClipAtPoint(AudioClip c, Vector3 p) { }
    }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public float frameRate { get; set; } = 30f;
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        internal float start, len;
        public bool IsName(string name) { return state == name || (state != null && state.EndsWith("." + name)); }
        public float normalizedTime { get { return len <= 0 ? 1f : (Time.time - start) / len; } }
        public float length { get { return len; } }
        /// <summary>
        /// string.GetHashCode does not match Animator.StringToHash and on .NET Core changes between
        /// processes; Unity's hashes equal Animator.StringToHash of the path or name.
        /// </summary>
        public int fullPathHash { get { return (state ?? "").GetHashCode(); } }
        public int shortNameHash { get { return (state ?? "").GetHashCode(); } }
        public bool loop { get { return false; } }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
        public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)Engine.Create(typeof(T)); }
    }

    public sealed class Animator : Behaviour
    {
        sealed class Rule { public string objectName, parameter; public float delay; public Action<Animator> then; }
        static readonly List<Rule> rules = new List<Rule>();
        static readonly List<KeyValuePair<float, Action>> due = new List<KeyValuePair<float, Action>>();
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        string state = "";
        float stateStart;

        /// <summary>
        /// Host: when `parameter` is set on an Animator (trigger, bool true, int, float, or Play of
        /// that state) whose object is named `objectName` (null: any), `then` runs `delay` seconds
        /// later: the clip event or StateMachineBehaviour that the clip would have fired. The
        /// parameter "Entry" stands for the entry state, which starts when the object becomes active.
        /// </summary>
        public static void Declare(string objectName, string parameter, float delay, Action<Animator> then)
        {
            rules.Add(new Rule { objectName = objectName, parameter = parameter, delay = delay, then = then });
        }
        internal static void Clear() { rules.Clear(); due.Clear(); }
        internal static void Tick()
        {
            foreach (var d in due.Where(d => d.Key <= Time.time).ToArray())
            {
                due.Remove(d);
                try { d.Value(); } catch (Exception e) { Engine.LogException(e); }
            }
        }

        /// <summary>The object became active (or the Animator enabled): its entry state starts; rules on "Entry" fire.</summary>
        internal void Entered() { state = ""; stateStart = Time.time; Fire("Entry"); }

        void Fire(string parameter)
        {
            foreach (var r in rules)
                if (r.parameter == parameter && (r.objectName == null || r.objectName == name))
                {
                    var rule = r; var self = this;
                    due.Add(new KeyValuePair<float, Action>(Time.time + r.delay, () => { if (self) rule.then(self); }));
                }
        }

        public RuntimeAnimatorController runtimeAnimatorController { get; set; } = new RuntimeAnimatorController();
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public bool isInitialized { get { return true; } }
        public void SetTrigger(string n) { parameters[n] = true; Fire(n); }
        public void ResetTrigger(string n) { parameters[n] = false; }
        public void SetBool(string n, bool v) { parameters[n] = v; if (v) Fire(n); }
        public void SetInteger(string n, int v) { parameters[n] = v; Fire(n); }
        public void SetFloat(string n, float v) { parameters[n] = v; Fire(n); }
        public bool GetBool(string n) { object v; return parameters.TryGetValue(n, out v) && v is bool b && b; }
        public int GetInteger(string n) { object v; return parameters.TryGetValue(n, out v) && v is int i ? i : 0; }
        public float GetFloat(string n) { object v; return parameters.TryGetValue(n, out v) && v is float f ? f : 0f; }
        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        /// <summary>
        /// Layer and normalizedTime are ignored: the state starts from its beginning at once.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { state = stateName; stateStart = Time.time; Fire(stateName); }
        /// <summary>
        /// No blend: the state switches at once, whatever the transition time.
        /// </summary>
        public void CrossFade(string stateName, float t) { Play(stateName); }
        public void Rebind() { parameters.Clear(); state = ""; }
        /// <summary>
        /// Does nothing; Unity's Animator.Update advances the animator by dt.
        /// </summary>
        public void Update(float dt) { }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            var clip = runtimeAnimatorController.animationClips.FirstOrDefault(c => c.name == state);
            return new AnimatorStateInfo { state = state, start = stateStart, len = clip == null ? 1f : clip.length };
        }
        /// <summary>What the code set (the host prints it; tests read it).</summary>
        public object GetParameter(string n) { object v; return parameters.TryGetValue(n, out v) ? v : null; }
        public string CurrentState { get { return state; } }
    }

    public sealed class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        public AnimationClip clip { get; set; }
        public bool Play() { isPlaying = true; return true; }
        public bool Play(string n) { isPlaying = true; return true; }
        public void Stop() { isPlaying = false; }
        public void Stop(string n) { isPlaying = false; }
        /// <summary>
        /// Ignores the name and reports whether anything plays; Unity checks that clip.
        /// </summary>
        public bool IsPlaying(string n) { return isPlaying; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; } = new Material();
        public Material sharedMaterial { get { return material; } set { material = value; } }
        /// <summary>
        /// Always a one-element array of the single material, and a set keeps only the first entry;
        /// Unity keeps one material per submesh.
        /// </summary>
        public Material[] materials { get { return new[] { material }; } set { if (value.Length > 0) material = value[0]; } }
        public Material[] sharedMaterials { get { return materials; } set { materials = value; } }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        /// <summary>
        /// True while enabled and active; Unity's isVisible means some camera renders it.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
    }
    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
    }
    public sealed class MeshRenderer : Renderer { }
    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Clear() { }
    }

    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }
    public sealed class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public bool overrideSorting { get; set; }
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public float scaleFactor { get; set; } = 1f;
        public static void ForceUpdateCanvases() { }
    }
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }
    public sealed class Camera : Behaviour
    {
        public static Camera main { get { var go = GameObject.FindWithTag("MainCamera"); return go == null ? null : go.GetComponent<Camera>(); } }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public Color backgroundColor { get; set; }
        public float depth { get; set; }
        /// <summary>
        /// Both conversions return the point unchanged; Unity projects through the camera.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p) { return p; }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
    }
    public sealed class Light : Behaviour { public Color color { get; set; } = Color.white; public float intensity { get; set; } = 1f; }

    /// <summary>
    /// 2D colliders. The stand-in's physics step only finds triggers: each frame, pairs of active
    /// colliders that overlap (bounding boxes), one of them a trigger and one with a Rigidbody2D,
    /// get OnTriggerEnter2D when they start to overlap, as Unity sends it.
    /// </summary>
    public class Collider2D : Behaviour
    {
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        internal virtual Vector2 Extent { get { return Vector2.zero; } }
        Rect Bounds
        {
            get
            {
                Vector3 c = transform.TransformPoint(offset), s = transform.lossyScale;
                Vector2 e = new Vector2(Extent.x * Math.Abs(s.x), Extent.y * Math.Abs(s.y));
                return new Rect(c.x - e.x, c.y - e.y, e.x * 2, e.y * 2);
            }
        }
        internal static void Step()
        {
            var all = Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components)
                .OfType<Collider2D>().Where(c => c.enabled && !c.destroyed).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    if (!(a.isTrigger || b.isTrigger) || (a.GetComponentInParent<Rigidbody2D>() == null && b.GetComponentInParent<Rigidbody2D>() == null)) continue;
                    Rect ra = a.Bounds, rb = b.Bounds;
                    // Boxes that only touch edge to edge count as overlapping, circles are tested
                    // as their bounding squares, and no OnTriggerStay2D, OnTriggerExit2D or
                    // collision messages are sent, unlike Unity.
                    if (ra.xMin > rb.xMax || rb.xMin > ra.xMax || ra.yMin > rb.yMax || rb.yMin > ra.yMax) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    a.gameObject.SendMessage("OnTriggerEnter2D", b, SendMessageOptions.DontRequireReceiver);
                    b.gameObject.SendMessage("OnTriggerEnter2D", a, SendMessageOptions.DontRequireReceiver);
                }
            touching.Clear();
            touching.UnionWith(now);
        }
    }
    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override Vector2 Extent { get { return size / 2; } }
    }
    public sealed class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override Vector2 Extent { get { return new Vector2(radius, radius); } }
    }
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
    /// <summary>
    /// No simulation: velocity and gravityScale are kept but bodies never move, unlike Unity.
    /// </summary>
    public sealed class Rigidbody2D : Component
    {
        public bool isKinematic { get; set; }
        public float gravityScale { get; set; } = 1f;
        public Vector2 velocity { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal string sceneName;
        internal int index;
        public string name { get { return sceneName; } }
        public int buildIndex { get { return index; } }
        public bool isLoaded { get { return true; } }
        public bool IsValid() { return sceneName != null; }
    }
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    /// <summary>Scenes load by name through the builders the host registered (Engine.RegisterScene), at the end of the frame.</summary>
    public static class SceneManager
    {
        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        /// <summary>
        /// Always reports LoadSceneMode.Single, even for an additive load.
        /// </summary>
        internal static void RaiseLoaded() { sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single); }
        public static Scene GetActiveScene() { return new Scene { sceneName = Engine.sceneName, index = Engine.sceneIndex }; }
        /// <summary>
        /// Always 0; Unity returns the number of scenes in the build settings.
        /// </summary>
        public static int sceneCountInBuildSettings { get { return 0; } }
        public static void LoadScene(string name) { Engine.RequestScene(name); }
        /// <summary>
        /// The mode is ignored, so Additive is requested just as Single; Unity keeps the open
        /// scenes for an additive load.
        /// </summary>
        public static void LoadScene(string name, LoadSceneMode mode) { Engine.RequestScene(name); }
        public static void LoadScene(int index) { Engine.RequestScene(Engine.SceneAt(index) ?? index.ToString()); }
        public static AsyncOperation LoadSceneAsync(string name) { Engine.RequestScene(name); return new AsyncOperation(); }
        public static AsyncOperation LoadSceneAsync(int index) { LoadScene(index); return new AsyncOperation(); }
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode) { return LoadSceneAsync(name); }
    }
}
