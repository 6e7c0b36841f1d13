// Stand-in for Unity's engine: UnityEvent and UnityAction, the event-system types and the UI scroll view.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    // Listeners are copied by Instantiate (pointed at the copy when they target a component of it).
    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<Delegate> calls = new List<Delegate>();
        internal void Add(Delegate call) { calls.Add(call); }
        internal void Remove(Delegate call) { calls.Remove(call); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in calls.ToArray()) call(arg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) { Add(call); }
        public void RemoveListener(UnityAction<T0, T1, T2> call) { Remove(call); }
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) { foreach (UnityAction<T0, T1, T2> call in calls.ToArray()) call(arg0, arg1, arg2); }
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class EventTrigger : MonoBehaviour
    {
        [Serializable]
        public class TriggerEvent : UnityEngine.Events.UnityEvent<BaseEventData>
        {
        }
    }
}

namespace UnityEngine.UI
{
    // Moves its content by the velocity each frame, slowing down as Unity's inertia does.
    public class ScrollRect : UnityEngine.EventSystems.UIBehaviour
    {
        public RectTransform content { get; set; }
        public float decelerationRate { get; set; } = 0.135f;
        public Vector2 velocity { get; set; }

        /// <summary>
        /// No movement-type limits are applied, so content can move without bound; Unity's
        /// ScrollRect clamps or springs it back unless its movement type is Unrestricted.
        /// </summary>
        void LateUpdate()
        {
            if (content == null) return;
            float dt = Time.unscaledDeltaTime;
            content.anchoredPosition += velocity * dt;
            velocity *= (float)Math.Pow(decelerationRate, dt);
        }
    }
}
