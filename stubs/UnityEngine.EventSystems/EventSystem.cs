// Stand-in for UnityEngine.EventSystems' UIBehaviour, event data and EventSystem (no Unity here): no raycasts; the host says what is pressed.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    // A plain object here (Unity's is a component of the scene); made on first use.
    public class EventSystem
    {
        static EventSystem s_Current;

        public static EventSystem current { get { return s_Current ??= new EventSystem(); } set { s_Current = value; } }

        public GameObject currentSelectedGameObject { get; set; }
    }
}
