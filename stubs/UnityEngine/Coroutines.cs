// Stand-in for Unity's coroutine and yield types (UnityEngine): Coroutine, WaitForSeconds (scaled time),
// WaitForEndOfFrame, CustomYieldInstruction and AsyncOperation. The engine resumes them in Engine.Step.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    /// <summary>
    /// Only isDone is kept, and only the engine sets it. Unity's AsyncOperation also has progress,
    /// allowSceneActivation, priority and a completed event.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }

    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly bool nested;
        internal bool done;
        internal Coroutine child;
        private object _waitFor;
        private float _resumeTime;
        private bool _endOfFrame;
        private int _frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, bool nested)
        {
            this.owner = owner;
            this.routine = routine;
            this.nested = nested;
        }

        /// <summary>
        /// Takes what the routine yielded: null waits a frame, WaitForSeconds scaled time, WaitForEndOfFrame the
        /// end of this frame, a Coroutine or nested routine its end, an AsyncOperation or WWW until done.
        /// </summary>
        internal void Wait(object yielded)
        {
            _frame = Time.frameCount;
            _waitFor = yielded;
            _endOfFrame = yielded is WaitForEndOfFrame;
            _resumeTime = yielded is WaitForSeconds w ? Time.time + w.seconds : 0f;
            child = yielded as Coroutine;
        }

        internal bool Ready(bool endOfFrame)
        {
            if (endOfFrame != _endOfFrame || (!endOfFrame && _frame == Time.frameCount))
            {
                return false;
            }
            if (child != null || _waitFor is IEnumerator && !(_waitFor is CustomYieldInstruction))
            {
                return child == null || child.done;
            }
            if (_waitFor is AsyncOperation op)
            {
                return op.isDone;
            }
            if (_waitFor is CustomYieldInstruction custom)
            {
                return !custom.keepWaiting;
            }
            return Time.time >= _resumeTime;
        }

        internal void Stop()
        {
            done = true;
            if (child != null && child.nested)
            {
                child.Stop();
            }
        }
    }
}
