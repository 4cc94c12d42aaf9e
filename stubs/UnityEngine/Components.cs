// Stand-in for UnityEngine's camera, renderers, lights, audio, particles and Animator (engine not available here): a
// perspective camera, animator parameters with scene-tied animation events, and the rest stored or inert.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        const float nearClipPlane = 0.3f;

        /// <summary>The vertical field of view in degrees.</summary>
        public float fieldOfView = 60f;

        /// <summary>The first enabled camera on an active object tagged MainCamera.</summary>
        public static Camera main => StandIn.Scene.objects.Where(g => g.activeInHierarchy && g.CompareTag("MainCamera"))
            .SelectMany(g => g.components.OfType<Camera>()).FirstOrDefault(c => c.enabled);

        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>Pixels per world unit at a depth of one unit.</summary>
        float focal => Screen.height / 2f / (float)Math.Tan(fieldOfView / 2f * Mathf.Deg2Rad);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float k = focal / v.z;
            return new Vector3(Screen.width / 2f + v.x * k, Screen.height / 2f + v.y * k, v.z);
        }

        /// <summary>z is the depth in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float k = position.z / focal;
            var v = new Vector3((position.x - Screen.width / 2f) * k, (position.y - Screen.height / 2f) * k, position.z);
            return transform.position + transform.rotation * v;
        }

        /// <summary>From the near plane, away from the camera through the screen point.</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(pos.x, pos.y, nearClipPlane));
            return new Ray(near, near - transform.position);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] materials = new Material[1];

        public Material material { get => materials[0]; set => materials[0] = value; }

        public Material sharedMaterial { get => materials[0]; set => materials[0] = value; }

        public bool isVisible => enabled && gameObject.activeInHierarchy;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Transform[] bones = new Transform[0];
        public Transform rootBone;

        public void SetBlendShapeWeight(int index, float value) { }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public sealed class Light : Behaviour
    {
        public LightShadows shadows;
        public float intensity = 1f;
        public float spotAngle = 30f;
        public float range = 10f;
        public Color color = Color.white;
        public float shadowStrength = 1f;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip clip) { }

        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        /// <summary>Plays; its particles fly along its forward axis, and the first solid collider they meet hears OnParticleCollision.</summary>
        public void Play()
        {
            isPlaying = true;
            Physics.ParticleHit(this);
        }

        public void Stop() => isPlaying = false;
    }

    public struct AnimatorStateInfo
    {
        readonly string tag;

        internal AnimatorStateInfo(string tag) { this.tag = tag; }

        public bool IsTag(string tag) => this.tag == tag;
    }

    /// <summary>
    /// Parameters are stored; a trigger starts what a scene tied to it (AddEvent, AddPose, AddState) at once, as a transition
    /// taken on the spot. Animation events, pose keys and OnAnimatorMove are sent from Tick.
    /// </summary>
    public class Animator : Behaviour
    {
        [Serializable] class TriggerEvent { public string trigger, method, bone; public float delay; public Vector3 position; }
        [Serializable] class TriggerState { public string trigger, tag; public float duration; }

        static readonly List<(Animator animator, TriggerEvent key, float time)> pending = new List<(Animator, TriggerEvent, float)>();

        [SerializeField] List<TriggerEvent> events = new List<TriggerEvent>();
        [SerializeField] List<TriggerState> states = new List<TriggerState>();
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        string stateTag;
        float stateEnd;

        public float speed = 1f;

        static Animator()
        {
            StandIn.OnReset += () => pending.Clear();
        }

        public Vector3 rootPosition => transform.position;

        /// <summary>A bool turned on starts what a scene tied to its name, as the transition its condition takes.</summary>
        public void SetBool(string name, bool value)
        {
            bool was = parameters.TryGetValue(name, out var v) && v is bool b && b;
            if (value && !was) SetTrigger(name);
            parameters[name] = value;
        }

        public void SetFloat(string name, float value) => parameters[name] = value;

        /// <summary>The damped form: the target value is stored at once.</summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime) => parameters[name] = value;

        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0f;

        public void SetTrigger(string name)
        {
            parameters[name] = true;
            if (!isActiveAndEnabled) return;
            foreach (var e in events.Where(e => e.trigger == name)) pending.Add((this, e, Time.time + e.delay));
            foreach (var s in states.Where(s => s.trigger == name))
            {
                stateTag = s.tag;
                stateEnd = Time.time + s.duration;
            }
        }

        public void ResetTrigger(string name) => parameters[name] = false;

        public void SetLayerWeight(int layerIndex, float weight) { }

        /// <summary>Inverse kinematics goals: nothing is posed here.</summary>
        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { }

        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { }

        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { }

        public void SetIKRotationWeight(AvatarIKGoal goal, float value) { }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(Time.time < stateEnd ? stateTag : null);

        /// <summary>A clip's event: delay seconds (scaled time) after the trigger, the named method is called on the object's MonoBehaviours.</summary>
        internal void AddEvent(string trigger, float delay, string methodName)
            => events.Add(new TriggerEvent { trigger = trigger, delay = delay, method = methodName });

        /// <summary>A clip's key on a bone: delay seconds (scaled time) after the trigger, the child at the path takes the local position.</summary>
        internal void AddPose(string trigger, float delay, string bone, Vector3 position)
            => events.Add(new TriggerEvent { trigger = trigger, delay = delay, bone = bone, position = position });

        /// <summary>After the trigger the current state has the tag for duration seconds.</summary>
        internal void AddState(string trigger, string tag, float duration)
            => states.Add(new TriggerState { trigger = trigger, tag = tag, duration = duration });

        /// <summary>One animation update: the animation events now due, then OnAnimatorMove on the started, enabled scripts of each playing animator's object.</summary>
        internal static void Tick()
        {
            foreach (var e in pending.Where(e => e.time <= Time.time).ToList())
            {
                pending.Remove(e);
                if (e.animator == null || !e.animator.isActiveAndEnabled) continue;
                if (e.key.bone != null)
                {
                    e.animator.transform.Find(e.key.bone).localPosition = e.key.position;
                    continue;
                }
                bool received = false;
                foreach (var c in e.animator.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    var m = Lifecycle.Find(c.GetType(), e.key.method);
                    if (m == null || c.destroyed) continue;
                    received = true;
                    try { m.Invoke(c, null); }
                    catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
                }
                if (!received) Debug.LogError("'" + e.animator.name + "' AnimationEvent '" + e.key.method + "' has no receiver!");
            }
            foreach (var go in StandIn.Scene.objects.ToList())
            {
                if (go.destroyed || !go.activeInHierarchy || !go.components.Any(c => c is Animator a && a.enabled)) continue;
                foreach (var c in go.components.ToList())
                    if (c is MonoBehaviour b && b.enabled && !b.destroyed && Lifecycle.Of(b).started) Lifecycle.Call(b, "OnAnimatorMove");
            }
        }
    }
}
