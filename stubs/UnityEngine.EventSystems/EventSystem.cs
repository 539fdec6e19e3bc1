// Stand-in for UnityEngine.EventSystems' UIBehaviour, event data and EventSystem (no Unity here): no raycasts; the host says what is pressed.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
    }

    public class BaseEventData
    {
    }

    // A plain object here (Unity's is a component of the scene).
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        public GameObject currentSelectedGameObject { get; set; }
    }
}
