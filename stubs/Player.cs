// Stand-in for the Unity player (Unity has no such public class): boots the game, runs frames as Unity
// orders them, and routes clicks and presses. Used by example/ and the tests.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace StandIn {
    public static class Player {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static string pendingScene;
        internal static int frame;
        static double time;
        static bool clicked;

        /// <summary>What the stand-ins wrote: sounds, videos and Debug lines.</summary>
        public static readonly List<string> Output = new List<string>();
        public static IEnumerable<GameObject> Objects => objects.ToArray();

        internal static void Write(object line) { Output.Add(line?.ToString()); }

        public static void Boot(Assembly game, string firstScene) {
            Application.isPlaying = true;
            foreach (var method in game.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))) {
                if (method.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute))) method.Invoke(null, null);
            }
            SceneManager.LoadScene(firstScene);
            Frame();
        }

        /// <summary>
        /// Unity measures each frame's length, while here it is the argument, 1/60 s unless one is
        /// given. Only Awake, Start and Update are called: unlike Unity, OnEnable, LateUpdate,
        /// FixedUpdate and OnDestroy never run.
        /// </summary>
        public static void Frame(float deltaTime = 1f / 60f) {
            frame++;
            time += deltaTime;
            Time.deltaTime = deltaTime;
            Input.buttonDown = clicked;
            clicked = false;

            if (pendingScene != null) {
                string scene = pendingScene;
                pendingScene = null;
                foreach (var go in Objects.Where(o => o.transform.parent == null && !o.keep)) Object.Destroy(go);
                SceneManager.Loaded(scene);
            }

            var live = Objects.SelectMany(o => o.components).ToArray();
            foreach (var c in live.Where(c => !c.started)) {
                if (c.destroyed || !c.gameObject.activeInHierarchy) continue;
                c.started = true;
                Call(c, "Start");
            }
            foreach (var c in live.Where(c => c.started)) {
                if (!c.destroyed && c.gameObject.activeInHierarchy) Call(c, "Update");
            }

            // コルーチンは Update の後に再開する。破棄・非アクティブのものは止まる
            foreach (var co in coroutines.ToArray()) {
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) coroutines.Remove(co);
                else if (co.frame < frame && time + 1e-5 >= co.due && !co.stopped) Resume(co);
            }

            foreach (var tween in Tween.running.ToArray()) {
                if (Tween.running.Contains(tween) && !tween.Step(deltaTime)) Tween.running.Remove(tween);
            }
            Input.buttonDown = false;
        }

        /// <summary>Runs frames at 60 per second.</summary>
        public static void Run(float seconds) {
            for (int i = Mathf.RoundToInt(seconds * 60f); i > 0; i--) Frame();
        }

        /// <summary>The mouse goes to a screen point and the left button is down for one frame.</summary>
        public static void Click(float x, float y) {
            Input.mousePosition = new Vector3(x, y, 0f);
            clicked = true;
            Frame();
        }

        public static void Down(GameObject target) {
            if (!target.activeInHierarchy) return;
            // Unlike Unity's event system, no raycast picks the target; the caller names it, and
            // its handlers run even if something covers it.
            foreach (var h in target.components.OfType<IPointerDownHandler>().ToArray()) h.OnPointerDown(new PointerEventData());
        }

        public static void Up(GameObject target) {
            if (!target.activeInHierarchy) return;
            foreach (var h in target.components.OfType<IPointerUpHandler>().ToArray()) h.OnPointerUp(new PointerEventData());
            foreach (var h in target.components.OfType<IPointerClickHandler>().ToArray()) h.OnPointerClick(new PointerEventData());
        }

        /// <summary>Pointer down, up and click on a UI object, then one frame.</summary>
        public static void Press(GameObject target) {
            Down(target);
            Up(target);
            Frame();
        }

        /// <summary>For tests: every object destroyed, PlayerPrefs emptied, time back to 0.</summary>
        public static void Reset() {
            foreach (var go in Objects) Object.Destroy(go);
            coroutines.Clear();
            Tween.running.Clear();
            PlayerPrefs.values.Clear();
            Output.Clear();
            pendingScene = null;
            frame = 0;
            time = 0;
            clicked = false;
            Input.mousePosition = default;
            Cursor.visible = true;
            Screen.SetResolution(1280, 720, false);
        }

        // Awake: アクティブになった時に一度だけ
        internal static void Wake(GameObject go) {
            foreach (var c in go.components.ToArray()) {
                if (c.awoken || c.destroyed || !go.activeInHierarchy) continue;
                c.awoken = true;
                Call(c, "Awake");
            }
            foreach (var child in go.transform.children.ToArray()) Wake(child.gameObject);
        }

        internal static void Resume(Coroutine co) {
            if (!co.routine.MoveNext() || co.stopped) {
                coroutines.Remove(co);
                return;
            }
            co.frame = frame;
            // Only WaitForSeconds delays a coroutine. Any other yielded value, such as Unity's
            // WaitUntil or WaitForEndOfFrame, resumes it on the next frame instead of when Unity
            // would.
            co.due = time + (co.routine.Current is WaitForSeconds wait ? wait.seconds : 0f);
            if (!coroutines.Contains(co)) coroutines.Add(co);
        }

        static void Call(Component c, string method) {
            c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null)
                ?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}
