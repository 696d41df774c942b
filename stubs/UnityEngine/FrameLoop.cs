// The engine's frame loop, which Unity runs itself and which here the host drives: each Step
// advances the clock and runs Start, Update, coroutines, Invoke, async continuations, tweens,
// LateUpdate, pending destroys and scene loads. Reset clears the engine's state between tests.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class FrameLoop
    {
        private sealed class InvokeEntry
        {
            public MonoBehaviour target;
            public string method;
            public float at;
            public float repeat;
        }

        private sealed class MainThreadContext : SynchronizationContext
        {
            public readonly ConcurrentQueue<(SendOrPostCallback, object)> queue = new ConcurrentQueue<(SendOrPostCallback, object)>();
            public Thread thread;

            public override void Post(SendOrPostCallback d, object state) => queue.Enqueue((d, state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (Thread.CurrentThread == thread) d(state);
                else
                {
                    using var done = new ManualResetEventSlim();
                    Post(s => { try { d(s); } finally { done.Set(); } }, state);
                    done.Wait();
                }
            }
        }

        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        private static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        private static MainThreadContext context = new MainThreadContext();

        /// <summary>Raised once a frame after Update; the tween engine advances on it.</summary>
        public static event Action Ticked;

        /// <summary>Raised by Reset; static state outside this class clears itself on it.</summary>
        public static event Action Resetting;

        public static bool IsQuitting { get; private set; }

        /// <summary>Clears every object, coroutine, timer, scene and setting of the engine.</summary>
        public static void Reset()
        {
            // A destroyed object's components are destroyed with it, so singletons left from
            // the last run compare equal to null.
            foreach (var go in GameObject.Live.ToArray())
            {
                go.isDestroyed = true;
                foreach (var c in go.components) c.isDestroyed = true;
            }
            GameObject.Live.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            context = new MainThreadContext();
            Install();
            IsQuitting = false;
            Time.ResetClock();
            Resetting?.Invoke();
        }

        /// <summary>Makes the calling thread the engine's main thread, where async code resumes.</summary>
        public static void Install()
        {
            context.thread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(context);
        }

        /// <summary>Marks an object as a prefab asset: it takes no part in the scene until instantiated.</summary>
        public static GameObject AsPrefab(GameObject go)
        {
            if (go.activeInHierarchy) go.Deactivate();
            go.isPrefab = true;
            return go;
        }

        /// <summary>Runs one frame of dt seconds.</summary>
        public static void Step(float dt)
        {
            if (SynchronizationContext.Current != context) Install();
            Time.Advance(dt);

            foreach (var mb in behaviours.ToArray())
            {
                if (mb && !mb.started && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    mb.SendMessageNow("Start");
                }
            }
            Input.SendMouseMessages();
            CallAll("Update");
            RunCoroutines(false);
            RunInvokes();
            DrainContext();
            Ticked?.Invoke();
            CallAll("LateUpdate");
            RunCoroutines(true);
            RunDestroys();
            Input.EndFrame();
            SceneManager.ProcessPending();
            // Destroys asked for while a scene loaded (in Awake) also land before the next frame.
            RunDestroys();
        }

        /// <summary>Runs frames for the given span of game time; in real time the clock waits for the wall clock.</summary>
        public static void Run(float seconds, float dt = 1f / 60f, bool realTime = false)
        {
            RunUntil(() => false, seconds, dt, realTime);
        }

        /// <summary>Runs frames until the condition holds or the span is over; says whether it holds.</summary>
        public static bool RunUntil(Func<bool> condition, float seconds, float dt = 1f / 60f, bool realTime = false)
        {
            float end = Time.unscaledTime + seconds;
            while (Time.unscaledTime < end)
            {
                if (condition()) return true;
                if (IsQuitting) return false;
                if (realTime) Thread.Sleep((int)(dt * 1000f));
                Step(dt);
            }
            return condition();
        }

        /// <summary>Quits as Application.Quit does: OnApplicationQuit on every behaviour.</summary>
        public static void Quit()
        {
            if (IsQuitting) return;
            IsQuitting = true;
            CallAll("OnApplicationQuit", false);
        }

        /// <summary>True when no coroutine, timer, async continuation, tween or scene load is pending.</summary>
        public static bool IsIdle => coroutines.Count == 0 && invokes.Count == 0 && context.queue.IsEmpty && destroys.Count == 0 && !SceneManager.HasPending && (IdleCheck == null || IdleCheck());

        /// <summary>Extra idle test for outside packages (the tween engine).</summary>
        public static Func<bool> IdleCheck;

        internal static void Register(MonoBehaviour mb)
        {
            if (!behaviours.Contains(mb)) behaviours.Add(mb);
        }

        internal static void Unregister(MonoBehaviour mb) => behaviours.Remove(mb);

        private static void CallAll(string message, bool needsActive = true)
        {
            foreach (var mb in behaviours.ToArray())
            {
                if (!mb) continue;
                if (needsActive && (!mb.started || !mb.isActiveAndEnabled)) continue;
                mb.SendMessageNow(message);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            c.Advance();
            if (!c.finished) coroutines.Add(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in coroutines.Where(c => c.owner == (object)owner)) c.Stop();
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.finished || c.owner.isDestroyed) { c.finished = true; continue; }
                if (c.endOfFrame != endOfFrame) continue;
                bool ready;
                try
                {
                    ready = c.wait == null || c.wait();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.finished = true;
                    continue;
                }
                if (ready) c.Advance();
            }
            coroutines.RemoveAll(c => c.finished);
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            invokes.Add(new InvokeEntry { target = target, method = method, at = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvokes(MonoBehaviour target, string method)
        {
            invokes.RemoveAll(e => e.target == (object)target && e.method == method);
        }

        private static void RunInvokes()
        {
            foreach (var e in invokes.ToArray())
            {
                if (!invokes.Contains(e)) continue;
                if (!e.target) { invokes.Remove(e); continue; }
                if (Time.time < e.at - 1e-5f) continue;
                if (e.repeat > 0f) e.at += e.repeat;
                else invokes.Remove(e);
                e.target.SendMessageNow(e.method);
            }
        }

        private static void DrainContext()
        {
            int count = context.queue.Count;
            for (int i = 0; i < count && context.queue.TryDequeue(out var item); i++)
            {
                try
                {
                    item.Item1(item.Item2);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay) => destroys.Add((obj, Time.time + delay));

        private static void RunDestroys()
        {
            foreach (var d in destroys.ToArray())
            {
                if (Time.time < d.at - 1e-5f) continue;
                destroys.Remove(d);
                d.obj.DestroyNow();
            }
        }
    }
}
