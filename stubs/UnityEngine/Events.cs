// Stand-in of the Unity engine's events and event system for running the game's scripts without Unity.
// Listeners are called in the order added; the pointer is never over UI (a `tap` is on the world).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke(T0 arg0) { foreach (var c in calls.ToArray()) c(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }
        protected virtual void Start() { }
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        protected override void OnEnable() => current = this;
        protected override void OnDisable() { if (current == this) current = null; }
        public bool IsPointerOverGameObject() => false;
        public bool IsPointerOverGameObject(int pointerId) => false;
    }

    public class PointerEventData
    {
        /// <summary>
        /// The event system argument is dropped, and the data carries no fields here; Unity's
        /// PointerEventData carries the pointer's position, button and targets.
        /// </summary>
        public PointerEventData(EventSystem eventSystem) { }
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }
}
