// Stand-in for Unity's UI (UnityEngine.UI Button and Text, UnityEngine.EventSystems, and
// UnityEngine.Events). A button's place on screen is a rectangle that the scene sets.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public bool interactable = true;
        /// <summary>Where the button is on the screen, in pixels from the bottom left.</summary>
        public Rect screenRect;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (var listener in listeners.ToArray())
                listener(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        void OnEnable() { current = this; }

        /// <summary>The active buttons whose rectangle holds the pointer.</summary>
        public void RaycastAll(PointerEventData eventDataCurrentPosition, List<RaycastResult> raycastResults)
        {
            // Only Button components on active objects are hit, in object order; Unity's
            // RaycastAll asks every raycaster, hits any raycast-target graphic and sorts the hits
            // by depth.
            raycastResults.AddRange(EngineHost.objects.Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<UI.Button>())
                .Where(b => b.screenRect.Contains(eventDataCurrentPosition.position))
                .Select(b => new RaycastResult { gameObject = b.gameObject }));
        }
    }

    public enum EventTriggerType { PointerEnter, PointerClick }

    public class EventTrigger : MonoBehaviour
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerEnter;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();
    }
}
