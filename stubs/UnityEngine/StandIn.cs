// The engine stand-in's own entry points, which the engine has no name for: scene and prefab
// registration, one frame step, feeding keys, the mouse and pointer events, and a reset for tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class StandIn
    {
        /// <summary>The live state of the running game: its objects, timers and coroutines.</summary>
        internal class World
        {
            public readonly List<GameObject> objects = new List<GameObject>();
            public readonly List<Component> toStart = new List<Component>();
            public readonly List<Coroutine> coroutines = new List<Coroutine>();
            public readonly List<(MonoBehaviour, string, float)> invokes = new List<(MonoBehaviour, string, float)>();
            public readonly List<Object> pendingDestroy = new List<Object>();
            public readonly List<(Object, float)> delayedDestroy = new List<(Object, float)>();
            public bool building;

            public void Register(GameObject go)
            {
                if (building && buildingAssets) go.isAsset = true;
                else objects.Add(go);
            }

            public void SetAsset(GameObject go, bool asset)
            {
                go.isAsset = asset;
                if (asset) objects.Remove(go); else if (!objects.Contains(go)) objects.Add(go);
                foreach (var child in go.transform.children) SetAsset(child.gameObject, asset);
            }
        }

        internal static World Scene = new World();
        static bool buildingAssets;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly HashSet<string> held = new HashSet<string>();
        static readonly HashSet<string> down = new HashSet<string>();
        static readonly HashSet<string> pressed = new HashSet<string>();
        static readonly HashSet<string> up = new HashSet<string>();
        static readonly HashSet<string> released = new HashSet<string>();
        static readonly List<AsyncOperation> loads = new List<AsyncOperation>();

        /// <summary>Raised each frame after input is updated, before the scripts' Update.</summary>
        public static event Action BeforeUpdate;

        /// <summary>Raised by Reset, so the library stand-ins drop their state.</summary>
        public static event Action OnReset;

        public static string ActiveScene { get; private set; }

        /// <summary>The object under the pointer; the UI counts as hovered while this is a UI object.</summary>
        public static GameObject PointerTarget { get; private set; }

        public static bool QuitRequested { get; internal set; }

        /// <summary>The folder of the Resources data (default: Resources beside the program).</summary>
        public static string ResourcesPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        public static void RegisterLayer(int index, string name) => LayerMask.names[index] = name;

        /// <summary>Builds a prefab: objects made inside build are assets, not in the scene.</summary>
        public static GameObject RegisterPrefab(string name, Func<GameObject> build)
        {
            bool was = buildingAssets, wasBuilding = Scene.building;
            buildingAssets = Scene.building = true;
            try { return prefabs[name] = build(); }
            finally { buildingAssets = was; Scene.building = wasBuilding; }
        }

        public static GameObject GetPrefab(string name) => prefabs.TryGetValue(name, out var p) ? p : null;

        /// <summary>A clip's animation event, as a scene ties it to a trigger: the method is called delay seconds after it.</summary>
        public static void AddAnimationEvent(Animator animator, string trigger, float delay, string method) => animator.AddEvent(trigger, delay, method);

        /// <summary>A clip's key on a bone, as a scene ties it to a trigger: delay seconds after it the child at the path takes the local position.</summary>
        public static void AddAnimationPose(Animator animator, string trigger, float delay, string bone, Vector3 position) => animator.AddPose(trigger, delay, bone, position);

        /// <summary>A state the trigger leads to: its tag holds for duration seconds.</summary>
        public static void AddAnimationState(Animator animator, string trigger, string tag, float duration) => animator.AddState(trigger, tag, duration);

        /// <summary>Unloads everything and starts again with an empty world (tests).</summary>
        public static void Reset(string persistentDataPath)
        {
            Unload();
            Scene = new World();
            prefabs.Clear();
            held.Clear(); down.Clear(); pressed.Clear(); up.Clear(); released.Clear(); loads.Clear();
            PointerTarget = null;
            QuitRequested = false;
            ActiveScene = null;
            Application.persistentDataPath = persistentDataPath;
            Directory.CreateDirectory(persistentDataPath);
            Time.Reset();
            Input.mousePosition = Vector3.zero;
            Resources.Clear();
            OnReset?.Invoke();
        }

        /// <summary>Unloads the current scene and builds the named one at once.</summary>
        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out var build)) throw new ArgumentException("Scene '" + name + "' is not registered");
            Unload();
            Scene = new World();
            Scene.building = true;
            try { build(); }
            finally { Scene.building = false; }
            ActiveScene = name;
            Time.timeSinceLevelLoad = 0;
            Debug.Log("Scene loaded: " + name);
            foreach (var go in Scene.objects.Where(g => g.activeInHierarchy).ToList())
                foreach (var c in go.components.ToList())
                    if (!go.destroyed && go.activeInHierarchy) Lifecycle.Activate(c);
        }

        static void Unload()
        {
            foreach (var go in Scene.objects.Where(g => g.transform.parent == null).ToList()) go.DestroyNow();
        }

        internal static AsyncOperation LoadSceneAsync(string name)
        {
            var op = new AsyncOperation(name);
            if (!scenes.ContainsKey(name)) Debug.LogError("Scene '" + name + "' couldn't be loaded");
            else loads.Add(op);
            return op;
        }

        /// <summary>One frame of the engine: input, Start, physics, Update, coroutines, LateUpdate, end of frame.</summary>
        public static void Step(float dt = 1f / 60f)
        {
            Time.Advance(dt);
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
            up.Clear();
            up.UnionWith(released);
            released.Clear();
            var op = loads.FirstOrDefault();
            if (op != null)
            {
                op.progress = 0.9f;
                if (op.allowSceneActivation)
                {
                    loads.Remove(op);
                    LoadScene(op.sceneName);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
            BeforeUpdate?.Invoke();
            var world = Scene;
            RunStarts(world);
            Physics.Step();
            Send(world, "Update");
            RunInvokes(world);
            RunCoroutines(world, false);
            AI.NavMeshAgent.Tick();
            Animator.Tick();
            Send(world, "LateUpdate");
            RunCoroutines(world, true);
            foreach (var d in world.delayedDestroy.Where(d => d.Item2 <= Time.time).ToList())
            {
                world.delayedDestroy.Remove(d);
                world.pendingDestroy.Add(d.Item1);
            }
            foreach (var o in world.pendingDestroy.ToList()) o.DestroyNow();
            world.pendingDestroy.Clear();
        }

        /// <summary>Runs frames for the given seconds of unscaled time.</summary>
        public static void Run(float seconds, float dt = 1f / 60f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += dt) Step(dt);
        }

        static void RunStarts(World world)
        {
            while (world.toStart.Count > 0)
            {
                var batch = world.toStart.ToList();
                world.toStart.Clear();
                foreach (var c in batch)
                {
                    var s = Lifecycle.Of(c);
                    if (s.started || c.destroyed || !s.enabledSent) continue;
                    s.started = true;
                    Lifecycle.Call(c, "Start");
                }
            }
        }

        static void Send(World world, string message)
        {
            foreach (var go in world.objects.ToList())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (var c in go.components.ToList())
                    if (c is MonoBehaviour b && b.enabled && Lifecycle.Of(c).started && !c.destroyed) Lifecycle.Call(c, message);
            }
        }

        static void RunInvokes(World world)
        {
            foreach (var inv in world.invokes.Where(i => i.Item3 <= Time.time).ToList())
            {
                world.invokes.Remove(inv);
                if (inv.Item1 == null) continue;
                var m = inv.Item1.GetType().GetMethod(inv.Item2, System.Reflection.BindingFlags.Instance |
                    System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                if (m == null) Debug.LogError("Trying to Invoke method: " + inv.Item2 + " couldn't be called.");
                else m.Invoke(inv.Item1, null);
            }
        }

        static void RunCoroutines(World world, bool endOfFrame)
        {
            foreach (var c in world.coroutines.ToList())
            {
                if (c.done) { world.coroutines.Remove(c); continue; }
                if (c.Ready(endOfFrame)) c.MoveNext();
            }
        }

        // Input fed by the host and the tests.

        public static void PressKey(string key)
        {
            if (held.Add(key)) pressed.Add(key);
        }

        public static void ReleaseKey(string key)
        {
            if (held.Remove(key)) released.Add(key);
        }

        public static bool IsKeyHeld(string key) => held.Contains(key);

        public static bool IsKeyDown(string key) => down.Contains(key);

        internal static bool IsKeyUp(string key) => up.Contains(key);

        public static IEnumerable<string> KeysDownThisFrame => down;

        /// <summary>Sends pointer enter, down, click and exit to an object's handlers, as a mouse click on it.</summary>
        public static void Click(GameObject target)
        {
            PointerEnter(target);
            var data = new PointerEventData(EventSystem.current);
            foreach (var h in target.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
            foreach (var h in target.GetComponents<IPointerClickHandler>()) h.OnPointerClick(data);
            PointerExit(target);
        }

        /// <summary>Drags with the mouse from one object onto another: begin drag and drag on the source, drop on the target, then end drag on the source.</summary>
        public static void Drag(GameObject source, GameObject target)
        {
            PointerEnter(source);
            var data = new PointerEventData(EventSystem.current);
            foreach (var h in source.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
            foreach (var h in source.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(data);
            foreach (var h in source.GetComponents<IDragHandler>()) h.OnDrag(data);
            PointerExit(source);
            PointerEnter(target);
            foreach (var h in target.GetComponents<IDropHandler>()) h.OnDrop(data);
            foreach (var h in source.GetComponents<IEndDragHandler>()) h.OnEndDrag(data);
            PointerExit(target);
        }

        /// <summary>Moves the mouse over an object: onto a UI object, which the pointer enters, or onto a world object's point on the screen.</summary>
        public static void Point(GameObject target)
        {
            if (target.transform is RectTransform)
            {
                Input.mousePosition = target.transform.position;
                PointerEnter(target);
            }
            else MoveMouse(Camera.main.WorldToScreenPoint(target.GetComponent<Collider>()?.bounds.center ?? target.transform.position));
        }

        /// <summary>Moves the mouse to a screen point off the UI: the pointer leaves the UI object it was over.</summary>
        public static void MoveMouse(Vector3 screenPoint)
        {
            Input.mousePosition = screenPoint;
            if (PointerTarget != null) PointerExit(PointerTarget);
        }

        /// <summary>Turns the mouse wheel by steps (up is positive) for one frame.</summary>
        public static void Scroll(float steps)
        {
            Input.mouseScrollDelta = new Vector2(0, steps);
            Step();
            Input.mouseScrollDelta = Vector2.zero;
        }

        /// <summary>The pointer enters an object and leaves the one it was over.</summary>
        public static void PointerEnter(GameObject target)
        {
            if (PointerTarget != null && PointerTarget != target) PointerExit(PointerTarget);
            PointerTarget = target;
            foreach (var h in target.GetComponents<IPointerEnterHandler>()) h.OnPointerEnter(new PointerEventData(EventSystem.current));
        }

        public static void PointerExit(GameObject target)
        {
            if (PointerTarget == target) PointerTarget = null;
            foreach (var h in target.GetComponents<IPointerExitHandler>()) h.OnPointerExit(new PointerEventData(EventSystem.current));
        }

        /// <summary>The stand-in counts an image as filled once its fill is set: the scripts set it only on filled images.</summary>
        public static bool IsFilled(Image image) => image.filled;

        /// <summary>
        /// Finds an active object (or any, with inactive) of the current scene by its path of names, e.g. "Canvas/Menu/Play";
        /// a name as "Slot[2]" is the second of the objects with that name there.
        /// </summary>
        public static GameObject Find(string path, bool inactive = false)
        {
            var parts = path.Split('/');
            var found = Find(Scene.objects.Where(g => g.transform.parent == null).Select(g => g.transform), parts, 0, inactive);
            // A bare name finds the first active object with that name anywhere.
            if (found == null && parts.Length == 1)
                found = Find(Scene.objects.Where(g => inactive || g.activeInHierarchy).Select(g => g.transform), parts, 0, inactive);
            return found?.gameObject;
        }

        static Transform Find(IEnumerable<Transform> candidates, string[] parts, int i, bool inactive)
        {
            string name = parts[i];
            int open = name.LastIndexOf('['), n = 0;
            if (open > 0 && name.EndsWith("]") && int.TryParse(name.Substring(open + 1, name.Length - open - 2), out n)) name = name.Substring(0, open);
            var matches = candidates.Where(t => t.gameObject.name == name && (inactive || t.gameObject.activeSelf));
            foreach (var t in n > 0 ? matches.Skip(n - 1).Take(1) : matches)
            {
                if (i == parts.Length - 1) return t;
                var f = Find(t.children, parts, i + 1, inactive);
                if (f != null) return f;
            }
            return null;
        }
    }
}
