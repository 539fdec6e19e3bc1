// Stand-in for UnityEngine.UI's Selectable, Button, Toggle and ToggleGroup (no Unity here): the host's clicks reach them through PointerDispatch.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable = true;

        public Image image { get { return GetComponent<Image>(); } }

        internal bool CanPress() { return interactable && isActiveAndEnabled; }
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Selectable
    {
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        public ToggleGroup group;
        bool m_IsOn;

        // As Unity: a change fires onValueChanged; turning on a grouped toggle first turns the others off.
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                if (value && group != null)
                    foreach (Toggle t in group.GetComponentsInChildren<Toggle>(true))
                        if (t != this && t.group == group) t.isOn = false;
                onValueChanged.Invoke(value);
            }
        }
    }

    // The toggles of a group are those under its object whose group it is (Unity settles inactive ones when they wake; here at once).
    public class ToggleGroup : UIBehaviour
    {
    }
}
