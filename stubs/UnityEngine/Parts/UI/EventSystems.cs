// Stand-in for UnityEngine.EventSystems: EventSystem (selection), event data, the click handler and ExecuteEvents.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        // The most recently enabled EventSystem.
        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;

        internal override void EngineEnable() => current = this;

        /// <summary>
        /// Disabling the current EventSystem leaves none current here, even when another is
        /// enabled; Unity falls back to another enabled one.
        /// </summary>
        internal override void EngineDisable()
        {
            if (current == this) current = null;
        }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public interface IEventSystemHandler { }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } =
            (handler, eventData) => handler.OnPointerClick((PointerEventData)eventData);

        // Calls functor on every component of target implementing T (behaviours only while active and enabled).
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            // An exception from a handler stops the remaining handlers here, whereas Unity's
            // Execute catches and logs each one.
            var handlers = new List<T>();
            foreach (var component in target.GetComponents<Component>())
                if (component is T handler && (!(component is Behaviour b) || b.enabled && b.gameObject.activeInHierarchy))
                    handlers.Add(handler);
            foreach (var handler in handlers) functor(handler, eventData);
            return handlers.Count > 0;
        }
    }
}
