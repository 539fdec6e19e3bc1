// Stand-in for UnityEngine.EventSystems' EventTrigger (no Unity here): entries are called by PointerDispatch when the host clicks, holds or drags.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    // The events the game listens for (Unity's names).
    public enum EventTriggerType { PointerExit, PointerDown, PointerUp, PointerClick, Drag, BeginDrag, EndDrag }

    public class EventTrigger : MonoBehaviour
    {
        public class Entry
        {
            public EventTriggerType eventID;
            public UnityEvent<BaseEventData> callback = new UnityEvent<BaseEventData>();
        }

        public List<Entry> triggers = new List<Entry>();

        internal void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (Entry e in triggers.ToArray())
                if (e.eventID == id) e.callback.Invoke(eventData);
        }
    }

    // Stand-in entry (not Unity's) for Host.Click/Hold/Drag: sends one pointer event to an object, as Unity's input module would.
    internal static class PointerDispatch
    {
        internal static void Send(GameObject go, EventTriggerType id)
        {
            if (!go.activeInHierarchy) return;
            foreach (EventTrigger t in go.GetComponents<EventTrigger>())
                if (t.isActiveAndEnabled) t.Execute(id, new BaseEventData());
        }

        // The controls' own answer to a click: a Button's onClick when it can be pressed, a Toggle turns on.
        internal static void ClickControls(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            // GetComponents: only what is there (GetComponent would add a missing one).
            foreach (Button b in go.GetComponents<Button>())
                if (b.CanPress()) b.onClick.Invoke();
            foreach (Toggle t in go.GetComponents<Toggle>())
                if (t.CanPress()) t.isOn = true;
        }
    }
}
