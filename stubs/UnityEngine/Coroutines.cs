// Stand-in for Unity's coroutine types (Coroutine, the yield instructions, AsyncOperation).
// The frame loop resumes each coroutine once what it waits for is over.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
        internal virtual Func<bool> MakeWait() => WaitFrames(1);

        internal static Func<bool> WaitFrames(int frames)
        {
            int resumeAt = Time.frameCount + frames;
            return () => Time.frameCount >= resumeAt;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Func<bool> wait;
        internal bool endOfFrame;
        internal bool finished;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal override Func<bool> MakeWait() => () => finished;

        internal void Stop() => finished = true;

        internal void Advance()
        {
            wait = null;
            endOfFrame = false;
            while (!finished && stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    finished = true;
                    return;
                }
                if (finished) return;
                if (!moved)
                {
                    stack.Pop();
                    continue;
                }
                object y = top.Current;
                switch (y)
                {
                    case null:
                        wait = YieldInstruction.WaitFrames(1);
                        return;
                    case WaitForEndOfFrame _:
                        endOfFrame = true;
                        wait = () => true;
                        return;
                    case YieldInstruction yi:
                        wait = yi.MakeWait();
                        return;
                    case CustomYieldInstruction cy:
                        wait = () => !cy.keepWaiting;
                        if (wait()) continue;
                        return;
                    case IEnumerator nested:
                        stack.Push(nested);
                        continue;
                    default:
                        wait = YieldInstruction.WaitFrames(1);
                        return;
                }
            }
            finished = true;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        private readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }

        internal override Func<bool> MakeWait()
        {
            float until = Time.time + seconds;
            return () => Time.time >= until - 1e-5f;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public void Reset() { }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private float until = -1f;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public float waitTime { get; set; }

        public override bool keepWaiting
        {
            get
            {
                if (until < 0f) until = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup < until - 1e-5f) return true;
                until = -1f;
                return false;
            }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        private bool done;
        private Action<AsyncOperation> completedHandlers;

        public bool isDone => done;

        public float progress { get; internal set; }

        public bool allowSceneActivation { get; set; } = true;

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (done) value(this);
                else completedHandlers += value;
            }
            remove => completedHandlers -= value;
        }

        internal void Complete()
        {
            if (done) return;
            progress = 1f;
            done = true;
            completedHandlers?.Invoke(this);
        }

        internal override Func<bool> MakeWait() => () => done;
    }
}
