// Stand-in for Unity's UI package (UnityEngine.Events, UnityEngine.EventSystems, UnityEngine.UI): stored UI values, their change events and the pointer handlers.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [System.Serializable]
    public class UnityEvent
    {
        UnityAction calls;

        public void AddListener(UnityAction call) => calls += call;

        public void RemoveAllListeners() => calls = null;

        public void Invoke() => calls?.Invoke();

        /// <summary>A copy for an instantiated object: calls to a method of a copied object go to its copy, as a scene's calls do.</summary>
        internal UnityEvent Remapped(System.Func<object, object> map)
        {
            var copy = new UnityEvent();
            foreach (UnityAction call in calls?.GetInvocationList() ?? new System.Delegate[0])
                copy.calls += call.Target is Object ? (UnityAction)System.Delegate.CreateDelegate(typeof(UnityAction), map(call.Target), call.Method) : call;
            return copy;
        }
    }

    public class UnityEvent<T0>
    {
        UnityAction<T0> calls;

        public void AddListener(UnityAction<T0> call) => calls += call;

        public void RemoveAllListeners() => calls = null;

        public void Invoke(T0 arg0) => calls?.Invoke(arg0);
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }

    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }

    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }

    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public abstract class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();
        static EventSystem shared;

        static EventSystem() => StandIn.OnReset += () => systems.Clear();

        /// <summary>The last enabled EventSystem; without one in the scene, a shared instance with no GameObject.</summary>
        public static EventSystem current => systems.Count > 0 ? systems[systems.Count - 1] : shared ??= new EventSystem();

        /// <summary>
        /// Enabling adds this system to the list that current reads from the end. Unity's
        /// EventSystem.current is null while none is enabled, but this stub then creates one shared
        /// instance.
        /// </summary>
        void OnEnable() => systems.Add(this);

        void OnDisable() => systems.Remove(this);

        /// <summary>True while the object under the pointer is an active UI object.</summary>
        public bool IsPointerOverGameObject()
        {
            // Unity answers this by raycasting the UI under the pointer. This stub never raycasts:
            // it only checks the target StandIn has pointed at, which must be active and have a
            // RectTransform.
            var target = StandIn.PointerTarget;
            return target != null && target.activeInHierarchy && target.transform is RectTransform;
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public abstract class Graphic : UIBehaviour
    {
        [field: SerializeField] public Color color { get; set; } = Color.white;

        public RectTransform rectTransform => transform as RectTransform;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [SerializeField] float m_FillAmount = 1f;

        [field: SerializeField] public Sprite sprite { get; set; }

        internal bool filled;

        public float fillAmount { get => m_FillAmount; set { m_FillAmount = Mathf.Clamp01(value); filled = true; } }
    }

    public class RawImage : MaskableGraphic
    {
        [field: SerializeField] public Texture texture { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        [field: SerializeField] public bool interactable { get; set; } = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [field: SerializeField] public UnityEvent onClick { get; set; } = new UnityEvent();

        /// <summary>
        /// This stub ignores eventData, so a click with any button fires onClick. Unity's Button
        /// reacts only to the left button.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [SerializeField] bool m_IsOn;

        public UnityEvent<bool> onValueChanged { get; set; } = new UnityEvent<bool>();

        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable) isOn = !isOn;
        }
    }

    public class Slider : Selectable
    {
        [SerializeField] float m_MinValue, m_MaxValue = 1f, m_Value;

        public UnityEvent<float> onValueChanged { get; set; } = new UnityEvent<float>();

        public float minValue { get => m_MinValue; set { if (m_MinValue != value) { m_MinValue = value; this.value = m_Value; } } }

        public float maxValue { get => m_MaxValue; set { if (m_MaxValue != value) { m_MaxValue = value; this.value = m_Value; } } }

        public float value
        {
            get => m_Value;
            set
            {
                float clamped = Mathf.Clamp(value, m_MinValue, m_MaxValue);
                if (m_Value == clamped) return;
                m_Value = clamped;
                onValueChanged.Invoke(clamped);
            }
        }
    }

    public class CanvasScaler : UIBehaviour
    {
        [field: SerializeField] public float matchWidthOrHeight { get; set; }
    }

    public class AspectRatioFitter : UIBehaviour
    {
        [field: SerializeField] public float aspectRatio { get; set; } = 1f;
    }
}
