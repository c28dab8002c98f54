// Stand-in for the Unity engine, written for this project: the event system's pointer, which
// presses, drags and drops as a mouse would.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler { void OnDrop(PointerEventData eventData); }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }

    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public GameObject pointerDrag;
        public Vector2 position;
    }

    /// <summary>
    /// Only these two event types exist, so EventTrigger entries fire only on drag and end of drag;
    /// Unity's EventTrigger also handles pointer, drop and other events.
    /// </summary>
    public enum EventTriggerType { Drag, EndDrag }

    public class EventTrigger : Behaviour, IDragHandler, IEndDragHandler
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        public void OnDrag(PointerEventData eventData) => Run(EventTriggerType.Drag, eventData);
        public void OnEndDrag(PointerEventData eventData) => Run(EventTriggerType.EndDrag, eventData);

        void Run(EventTriggerType id, BaseEventData data)
        {
            foreach (var e in triggers.Where(e => e.eventID == id).ToList()) e.callback.Invoke(data);
        }
    }

    /// <summary>Stand-in only: the mouse as the host moves it.</summary>
    public static class Pointer
    {
        /// <summary>Presses the mouse over a button for a frame, then releases it and clicks.</summary>
        public static void Click(GameObject button)
        {
            Press(button);
            Input.held = false;
            // onClick fires even if the Button component is disabled; Unity sends no click to a
            // disabled Button.
            button.GetComponent<Button>().onClick.Invoke();
        }

        /// <summary>Drags from one object onto another over a few frames and drops there.</summary>
        public static void Drag(GameObject from, GameObject to)
        {
            Press(from);
            Vector3 start = from.transform.position, end = to.transform.position;
            var data = new PointerEventData { pointerDrag = from, position = start };
            Send<IBeginDragHandler>(from, h => h.OnBeginDrag(data));
            for (int i = 1; i <= 5; i++)
            {
                Input.mousePosition = new Vector3(start.x + (end.x - start.x) * i / 5, start.y + (end.y - start.y) * i / 5, 0);
                data.position = Input.mousePosition;
                Send<IDragHandler>(from, h => h.OnDrag(data));
                Engine.RunFrame();
            }
            Input.held = false;
            for (var t = to.transform; t != null; t = t.parent)
                if (t.GetComponent<IDropHandler>() is IDropHandler drop) { drop.OnDrop(data); break; }
            Send<IEndDragHandler>(from, h => h.OnEndDrag(data));
        }

        static void Press(GameObject over)
        {
            Input.mousePosition = over.transform.position;
            Input.held = Input.pressed = true;
            Engine.RunFrame();
            Input.pressed = false;
        }

        static void Send<T>(GameObject target, System.Action<T> call)
        {
            foreach (var h in target.components.OfType<T>().ToList()) call(h);
        }
    }
}
