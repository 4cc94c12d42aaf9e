// Stand-in for UnityEngine's runtime services: coroutines and their yield instructions, Time,
// Application, Debug, the legacy Input, LayerMask and scene loading (the engine is not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// This is empty here, whereas Unity's CustomYieldInstruction is an abstract IEnumerator whose
    /// keepWaiting property decides how long the wait lasts, which nothing here can override.
    /// </summary>
    public class CustomYieldInstruction
    {
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waiting;
        float until;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            stack.Push(routine);
        }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }

        internal bool Ready(bool endOfFrame)
        {
            if (owner.destroyed) { Stop(); return false; }
            switch (waiting)
            {
                case WaitForEndOfFrame _: return endOfFrame;
                case WaitForSeconds _: return !endOfFrame && Time.time >= until;
                case WaitForSecondsRealtime _: return !endOfFrame && Time.unscaledTime >= until;
                case AsyncOperation op: return !endOfFrame && op.isDone;
                case Coroutine c: return !endOfFrame && c.done;
                default: return !endOfFrame;
            }
        }

        internal void MoveNext()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Stop(); return; }
                    continue;
                }
                waiting = top.Current;
                if (waiting is IEnumerator nested) { stack.Push(nested); continue; }
                if (waiting is WaitForSeconds w) until = Time.time + w.seconds;
                if (waiting is WaitForSecondsRealtime r) until = Time.unscaledTime + r.seconds;
                return;
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float timeSinceLevelLoad { get; internal set; }
        /// <summary>
        /// These are internal here, so scripts cannot read them, whereas Unity's Time.time and
        /// Time.unscaledTime are public.
        /// </summary>
        internal static float time { get; private set; }
        internal static float unscaledTime { get; private set; }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            unscaledTime += dt;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
        }

        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = time = unscaledTime = timeSinceLevelLoad = 0;
            timeScale = 1f;
        }
    }

    public static class Application
    {
        /// <summary>A setting: the environment variable GAME_DATA_PATH names the folder.</summary>
        public static string persistentDataPath { get; internal set; } =
            Environment.GetEnvironmentVariable("GAME_DATA_PATH") ??
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SurvivalGame");

        /// <summary>A setting: the environment variable GAME_EDITOR=1 runs the game as in the editor.</summary>
        public static bool isEditor => Environment.GetEnvironmentVariable("GAME_EDITOR") == "1";

        /// <summary>A setting: the environment variable GAME_LANGUAGE names a SystemLanguage (default English).</summary>
        public static SystemLanguage systemLanguage =>
            Enum.TryParse(Environment.GetEnvironmentVariable("GAME_LANGUAGE"), out SystemLanguage l) ? l : SystemLanguage.English;

        public static ThreadPriority backgroundLoadingPriority { get; set; }

        /// <summary>
        /// This only logs the address here, whereas Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);

        public static void Quit()
        {
            StandIn.QuitRequested = true;
            Debug.Log("Application.Quit");
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);

        internal static void LogException(Exception e) => Console.WriteLine("Exception: " + e);

        /// <summary>
        /// Both draw methods do nothing here, whereas Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }

        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }

    /// <summary>The legacy input: keys and mouse buttons that the host holds, and the axes and buttons of its input settings.</summary>
    public static class Input
    {
        static readonly Dictionary<string, (string negative, string positive)> axes = new Dictionary<string, (string, string)>
        {
            ["Horizontal"] = ("A", "D"),
            ["Vertical"] = ("S", "W"),
            ["Run"] = (null, "Left Shift"),
            ["EndInteract"] = (null, "Escape"),
        };

        static readonly Dictionary<KeyCode, string> keyNames = new Dictionary<KeyCode, string>
        {
            [KeyCode.Space] = "Space", [KeyCode.Escape] = "Escape", [KeyCode.Return] = "Return", [KeyCode.Tab] = "Tab",
            [KeyCode.LeftShift] = "Left Shift", [KeyCode.LeftControl] = "Left Control",
        };

        public static Vector3 mousePosition { get; set; }

        /// <summary>This frame's scroll wheel movement (y: steps up); the host sets it.</summary>
        public static Vector2 mouseScrollDelta { get; set; }

        internal static string KeyName(KeyCode key)
        {
            if (keyNames.TryGetValue(key, out var n)) return n;
            if (key >= KeyCode.Mouse0 && key <= KeyCode.Mouse2) return "Mouse" + (key - KeyCode.Mouse0);
            if (key >= KeyCode.Alpha0 && key <= KeyCode.Alpha9) return ((int)(key - KeyCode.Alpha0)).ToString();
            return key.ToString().ToUpperInvariant();
        }

        public static bool GetKeyDown(KeyCode key) => StandIn.IsKeyDown(KeyName(key));

        public static bool GetMouseButton(int button) => StandIn.IsKeyHeld("Mouse" + button);

        public static bool GetMouseButtonDown(int button) => StandIn.IsKeyDown("Mouse" + button);

        public static bool GetMouseButtonUp(int button) => StandIn.IsKeyUp("Mouse" + button);

        /// <summary>
        /// A name that is not in the table throws KeyNotFoundException here, whereas Unity throws
        /// ArgumentException for an input axis or button that is not set up.
        /// </summary>
        public static bool GetButton(string name) => StandIn.IsKeyHeld(axes[name].positive);

        public static bool GetButtonDown(string name) => StandIn.IsKeyDown(axes[name].positive);

        public static float GetAxisRaw(string name)
        {
            var a = axes[name];
            return (StandIn.IsKeyHeld(a.positive) ? 1f : 0f) - (a.negative != null && StandIn.IsKeyHeld(a.negative) ? 1f : 0f);
        }
    }

    public struct LayerMask
    {
        internal static readonly string[] names = new string[32];

        static LayerMask()
        {
            names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI";
        }

        public int value { get; set; }

        public static implicit operator int(LayerMask mask) => mask.value;

        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);

        public static int GetMask(params string[] layerNames)
            => layerNames.Select(NameToLayer).Where(i => i >= 0).Aggregate(0, (m, i) => m | 1 << i);
    }

    public class AsyncOperation : YieldInstruction
    {
        internal readonly string sceneName;
        internal AsyncOperation(string sceneName) { this.sceneName = sceneName; }

        /// <summary>While false the load holds at progress 0.9 and isDone stays false.</summary>
        public bool allowSceneActivation { get; set; } = true;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// A scene that was never registered only logs an error here and still returns an operation
        /// that never finishes, whereas Unity logs the error and returns null.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) => StandIn.LoadSceneAsync(sceneName);
    }
}

namespace UnityEngine.Rendering
{
    // The scripts import this namespace and use nothing from it; a type makes it exist for them.
    internal static class NamespaceMarker { }
}
