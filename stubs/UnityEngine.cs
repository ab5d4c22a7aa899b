// Stand-in for the Unity engine (UnityEngine, .Audio, .Video, .SceneManagement): only what the game's
// scripts call. No renderer, speakers or screen: what would be seen or heard is written to Player.Output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine {
    public class Object {
        internal bool destroyed;
        public string name { get; set; }

        // Unity の規則: 破棄されたオブジェクトは null と等しい
        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => !(Alive(a) || Alive(b)) || ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Unity destroys at the end of the current frame, but here the object, its children and
        /// its components are gone at once. A later line in the same Update already sees them as
        /// null.
        /// </summary>
        public static void Destroy(Object obj) {
            if (obj is GameObject go) {
                go.destroyed = true;
                Player.objects.Remove(go);
                go.transform.parent?.children.Remove(go.transform);
                foreach (var child in go.transform.children.ToArray()) Destroy(child.gameObject);
                foreach (var c in go.components) c.destroyed = true;
            } else if (obj is Component c) {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        public static void DontDestroyOnLoad(Object obj) {
            (obj as GameObject ?? ((Component)obj).gameObject).keep = true;
        }
    }

    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        bool active = true;
        public RectTransform transform { get; }

        public GameObject(string name, params Type[] types) {
            this.name = name;
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            Player.objects.Add(this);
            foreach (var t in types) Add(t);
        }

        public T AddComponent<T>() where T : Component => (T)Add(typeof(T));

        Component Add(Type type) {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy) Player.Wake(this);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Unity also calls OnEnable and OnDisable here; this stub only wakes components that have
        /// not yet had Awake.
        /// </summary>
        public void SetActive(bool value) {
            active = value;
            if (activeInHierarchy) Player.Wake(this);
        }
    }

    public class Component : Object {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>
        /// Unity skips inactive children by default; this stub searches them too.
        /// </summary>
        public T GetComponentInChildren<T>() {
            T found = GetComponent<T>();
            foreach (var child in transform.children) {
                if (found != null) break;
                found = child.GetComponentInChildren<T>();
            }
            return found;
        }
    }

    public class MonoBehaviour : Component {
        /// <summary>
        /// Unity refuses to start a coroutine on an inactive object and logs an error. Here the
        /// coroutine runs to its first yield regardless and is dropped at the next frame.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) {
            var co = new Coroutine { owner = this, routine = routine };
            Player.Resume(co);
            return co;
        }

        public void StopCoroutine(Coroutine co) {
            co.stopped = true;
            Player.coroutines.Remove(co);
        }
    }

    public sealed class Coroutine {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double due;
        internal int frame;
        internal bool stopped;
    }

    public sealed class WaitForSeconds {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        Vector3 eulerAngles;

        public void SetParent(Transform p, bool worldPositionStays) {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            if (gameObject.activeInHierarchy) Player.Wake(gameObject);
        }

        public void Rotate(Vector3 euler) { eulerAngles += euler; }
    }

    public class RectTransform : Transform {
        public Vector2 anchoredPosition { get; set; }
        public Vector2 sizeDelta { get; set; }
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
    }

    public static class RectTransformUtility {
        // 画面全体を覆うオーバーレイ Canvas: 中心が原点
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint) {
            localPoint = new Vector2(screenPoint.x - Screen.width / 2f, screenPoint.y - Screen.height / 2f);
            return true;
        }
    }

    public enum RenderMode { ScreenSpaceOverlay }
    public class Camera : Component { }

    public class Canvas : Component {
        public RenderMode renderMode { get; set; }
        public int sortingOrder { get; set; }
        public Camera worldCamera { get; set; }
    }

    public class CanvasGroup : Component {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
    }

    public struct Vector2 {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 one => new Vector2(1f, 1f);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => a * (1f - Mathf.Clamp01(t)) + b * Mathf.Clamp01(t);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 one => new Vector3(1f, 1f, 1f);
        public static Vector3 forward => new Vector3(0f, 0f, 1f);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Color {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1f, 1f, 1f, 1f);
        public static Color black => new Color(0f, 0f, 0f, 1f);

        public static Color Lerp(Color x, Color y, float t) {
            t = Mathf.Clamp01(t);
            return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
        }
    }

    public static class Mathf {
        public const float Deg2Rad = (float)(Math.PI / 180.0);
        public static int RoundToInt(float f) => (int)Math.Round(f);
        public static float Log10(float f) => (float)Math.Log10(f);
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
    }

    public static class Random {
        static readonly System.Random random = new System.Random();
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time {
        public static float deltaTime { get; internal set; }
    }

    public static class Input {
        internal static bool buttonDown;
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only the left button (0) exists here; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && buttonDown;
    }

    public static class Cursor {
        public static bool visible { get; set; } = true;
    }

    public enum FullScreenMode { FullScreenWindow, Windowed }

    public static class Screen {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.Windowed;

        public static bool fullScreen {
            get => fullScreenMode != FullScreenMode.Windowed;
            set => fullScreenMode = value ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed;
        }

        /// <summary>
        /// Takes effect at once, whereas Unity applies it at the end of the frame.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class Application {
        public static bool isPlaying { get; internal set; }
        public static event Action quitting;

        public static void Quit() {
            isPlaying = false;
            quitting?.Invoke();
        }
    }

    public static class PlayerPrefs {
        /// <summary>
        /// Kept in memory only; Unity saves these to disk, so here they are lost when the process
        /// ends.
        /// </summary>
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static float GetFloat(string key, float defaultValue) => values.TryGetValue(key, out var v) ? (float)v : defaultValue;
        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out var v) ? (int)v : defaultValue;
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetInt(string key, int value) { values[key] = value; }
    }

    public static class Debug {
        public static void Log(object message) { Player.Write(message); }
        public static void LogWarning(object message) { Player.Write("warning: " + message); }
        public static void LogError(object message) { Player.Write("error: " + message); }
    }

    public class TextAsset : Object {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class AudioSource : Component {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        /// <summary>
        /// Nothing plays on Awake here, though Unity plays the clip when this is true.
        /// </summary>
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }

        /// <summary>
        /// isPlaying stays true until Stop; Unity clears it when a non-looping clip ends.
        /// </summary>
        public void Play() {
            if (clip == null) return;
            isPlaying = true;
            Sound(clip, loop);
        }

        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { Sound(clip, false); }

        // スピーカーの代わり
        void Sound(AudioClip c, bool looping) {
            Player.Write($"sound: {c.name} [{outputAudioMixerGroup?.name ?? "-"}]{(looping ? " loop" : "")}");
        }
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }

    public class HeaderAttribute : Attribute {
        public HeaderAttribute(string header) { }
    }

    public enum RuntimeInitializeLoadType { AfterAssembliesLoaded }

    public class RuntimeInitializeOnLoadMethodAttribute : Attribute {
        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) { }
    }
}

namespace UnityEngine.Audio {
    public class AudioMixerGroup : Object { }

    public class AudioMixer : Object {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        /// <summary>
        /// Unity accepts only exposed parameters and otherwise returns false. Here any name is
        /// stored, and GetFloat returns false until that name has been set.
        /// </summary>
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}

namespace UnityEngine.Video {
    public class VideoClip : Object { }

    public class VideoPlayer : Component {
        public delegate void EventHandler(VideoPlayer source);
        public event EventHandler prepareCompleted;
        int preparedOn = -1;
        public VideoClip clip { get; set; }
        public bool isLooping { get; set; }
        public double time { get; set; }
        public bool isPlaying { get; private set; }

        public void Prepare() { preparedOn = Player.frame; }

        // 準備は次のフレーム以降に終わる
        void Update() {
            if (preparedOn < 0 || preparedOn == Player.frame) return;
            preparedOn = -1;
            prepareCompleted?.Invoke(this);
        }

        // 画面の代わり
        public void Play() {
            isPlaying = true;
            Player.Write($"video: {clip?.name}{(isLooping ? " loop" : "")}{(time > 0 ? $" from {time}s" : "")}");
        }

        public void Stop() {
            isPlaying = false;
            time = 0;
        }
    }
}

namespace UnityEngine.SceneManagement {
    public struct Scene {
        public string name { get; internal set; }
    }

    public static class SceneManager {
        internal static Scene active;
        public static event Events.UnityAction<Scene> sceneLoaded;
        public static Scene GetActiveScene() => active;

        // 読み込みは次のフレームの最初に行われる (Player.Frame)
        public static void LoadScene(string sceneName) { Player.pendingScene = sceneName; }

        /// <summary>
        /// Any scene name loads here; Unity's LoadScene fails with an error for a scene that is not
        /// in the build.
        /// </summary>
        internal static void Loaded(string sceneName) {
            active = new Scene { name = sceneName };
            sceneLoaded?.Invoke(active);
        }
    }
}
