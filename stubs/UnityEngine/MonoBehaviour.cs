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

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly string methodName;
        internal bool done, endOfFrame;
        internal int resumeFrame;
        internal float resumeTime;
        internal Coroutine waitingOn;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.routine = routine;
            this.methodName = methodName;
        }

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
        public Coroutine StartCoroutine(IEnumerator routine) { return StartRoutine(routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartRoutine(Engine.Call(this, methodName, null) as IEnumerator, methodName); }

        Coroutine StartRoutine(IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!gameObject.live || !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine, methodName);
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Engine.coroutines) if (c.owner == this && c.methodName == methodName) c.done = true;
        }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in Engine.coroutines) if (c.owner == this && c.routine == routine) c.done = true;
        }
        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.coroutines) if (c.owner == this) c.done = true;
        }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Invocation { owner = this, name = methodName, time = Time.time + time, rate = repeatRate });
        }
        public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == this); }
        public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.name == methodName); }
        public bool IsInvoking() { return Engine.invokes.Exists(i => i.owner == this); }
        public bool IsInvoking(string methodName) { return Engine.invokes.Exists(i => i.owner == this && i.name == methodName); }
    }
}
