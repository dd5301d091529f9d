// Engine stand-in (Unity 4.x): MonoBehaviour with coroutines and Invoke, and the yield instructions.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>
    /// In this stub a coroutine that yields an AsyncOperation resumes on the next frame, because
    /// there is no operation to wait for; in Unity it resumes only when the operation is done.
    /// </summary>
    public class AsyncOperation : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done, endOfFrame;
        internal int resumeFrame;
        internal float resumeTime;
        internal Coroutine waitingOn;

        internal Coroutine() { }

        internal bool Ready(bool atEndOfFrame)
        {
            if (waitingOn != null) return waitingOn.done;
            if (atEndOfFrame != endOfFrame) return false;
            return atEndOfFrame || (Time.frameCount >= resumeFrame && Time.time >= resumeTime);
        }

        internal void Step()
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (System.Exception e) { Debug.LogException(e); more = false; }
            if (!more || done) { done = true; return; }
            object y = routine.Current;
            resumeFrame = Time.frameCount + 1;
            resumeTime = y is WaitForSeconds w ? Time.time + w.seconds : 0f;
            endOfFrame = y is WaitForEndOfFrame;
            waitingOn = y as Coroutine ?? (y is IEnumerator e2 ? owner.StartCoroutine(e2) : null);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (!gameObject.live || !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }

        // As in the engine, a name stops only the coroutines started by name, and the scripts start none so.
        public void StopCoroutine(string methodName) { }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.coroutines) if (c.owner == this) c.done = true;
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Invocation { owner = this, name = methodName, time = Time.time + time });
        }
        public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == this); }
    }
}
