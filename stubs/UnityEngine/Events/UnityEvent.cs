// Stand-in for UnityEngine.Events (Unity's engine API): events with listeners added in code.
// Listeners added in code stay behind when an object is instantiated, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal UnityEventBase CloneForInstantiate() => (UnityEventBase)Activator.CreateInstance(GetType());
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke()
        {
            foreach (var l in listeners.ToArray()) l();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);

        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke(T0 arg0)
        {
            foreach (var l in listeners.ToArray()) l(arg0);
        }
    }
}
