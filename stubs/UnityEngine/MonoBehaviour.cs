// Stand-in for UnityEngine.MonoBehaviour (Unity's engine API): the message methods found by
// reflection (most-derived declaration wins), coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Drives the lifecycle messages by reflection, caching per type and name the first
    /// parameterless, non-generic method found from the most-derived type up. Activation sends
    /// Awake once and then OnEnable. Deactivation and destroy stop coroutines and send OnDisable.
    /// Destroy also cancels invokes and sends OnDestroy only after Awake. A message that returns an
    /// IEnumerator is started as a coroutine, and an exception it throws is logged.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        private static readonly ConcurrentDictionary<(Type, string), MethodInfo> methodCache = new ConcurrentDictionary<(Type, string), MethodInfo>();

        internal bool awoken;
        internal bool started;
        internal bool wasEnabled;

        internal static MethodInfo FindMessage(Type type, string name)
        {
            return methodCache.GetOrAdd((type, name), key =>
            {
                for (Type t = key.Item1; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == key.Item2 && m.GetParameters().Length == 0 && !m.IsGenericMethod) return m;
                    }
                }
                return null;
            });
        }

        internal void SendMessageNow(string name)
        {
            var m = FindMessage(GetType(), name);
            if (m == null) return;
            try
            {
                object result = m.Invoke(this, null);
                if (result is IEnumerator routine) StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        internal void OnObjectActivated()
        {
            if (isDestroyed) return;
            if (!awoken)
            {
                awoken = true;
                FrameLoop.Register(this);
                SendMessageNow("Awake");
                if (isDestroyed || !gameObject.activeInHierarchy) return;
            }
            if (enabledFlag && !wasEnabled)
            {
                wasEnabled = true;
                SendMessageNow("OnEnable");
            }
        }

        internal void OnObjectDeactivated()
        {
            FrameLoop.StopCoroutines(this);
            if (wasEnabled)
            {
                wasEnabled = false;
                SendMessageNow("OnDisable");
            }
        }

        internal void OnEnabledChanged(bool value)
        {
            if (value) OnObjectActivated();
            else if (wasEnabled)
            {
                wasEnabled = false;
                SendMessageNow("OnDisable");
            }
        }

        internal void CallDestroyed()
        {
            if (isDestroyed) return;
            if (wasEnabled)
            {
                wasEnabled = false;
                SendMessageNow("OnDisable");
            }
            FrameLoop.StopCoroutines(this);
            FrameLoop.CancelInvokes(this, null);
            if (awoken) SendMessageNow("OnDestroy");
            FrameLoop.Unregister(this);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return FrameLoop.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.Stop();
        }

        public void StopAllCoroutines() => FrameLoop.StopCoroutines(this);

        public void InvokeRepeating(string methodName, float time, float repeatRate) => FrameLoop.AddInvoke(this, methodName, time, repeatRate);

        public void CancelInvoke(string methodName) => FrameLoop.CancelInvokes(this, methodName);

        public static void print(object message) => Debug.Log(message);
    }
}
