// Stand-in for UnityEngine.EventSystems' EventTrigger (no Unity here): entries are called by PointerDispatch when the host clicks, holds or drags.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType
    {
        PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4, Drag = 5, Drop = 6,
        Scroll = 7, UpdateSelected = 8, Select = 9, Deselect = 10, Move = 11, InitializePotentialDrag = 12,
        BeginDrag = 13, EndDrag = 14, Submit = 15, Cancel = 16
    }

    public class EventTrigger : MonoBehaviour
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        internal void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (Entry e in triggers.ToArray())
                if (e.eventID == id) e.callback?.Invoke(eventData);
        }
    }

    // Stand-in entry (not Unity's) for Host.Click/Hold/Drag: sends one pointer event to an object, as Unity's input module would.
    internal static class PointerDispatch
    {
        // eventName: "PointerDown", "PointerUp", "PointerClick", "PointerExit", "BeginDrag", "Drag" or "EndDrag".
        internal static void Send(GameObject go, string eventName)
        {
            if (go == null || !go.activeInHierarchy) return;
            EventTriggerType id = Enum.Parse<EventTriggerType>(eventName);
            foreach (EventTrigger t in go.GetComponents<EventTrigger>())
                if (t.isActiveAndEnabled) t.Execute(id, new PointerEventData(EventSystem.current));
        }

        // The controls' own answer to a click: a Button's onClick when it can be pressed, a Toggle turns on.
        internal static void ClickControls(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return;
            // GetComponents: only what is there (GetComponent would add a missing one).
            foreach (Button b in go.GetComponents<Button>())
                if (b.CanPress()) b.onClick.Invoke();
            foreach (Toggle t in go.GetComponents<Toggle>())
                if (t.CanPress()) t.isOn = true;
        }
    }
}
