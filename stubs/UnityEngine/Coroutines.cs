// Stand-in for Unity's engine: coroutines and what they can wait for.
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    // Waits on scaled time.
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        int waitFrame;
        double waitUntil;
        Coroutine waitOn;
        AsyncOperation waitOp;

        Coroutine() { }

        // The first step runs at once, as in Unity; null when the object is inactive.
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.owner == null || !World.Live(owner.owner) || owner.dying)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            World.coroutines.Add(c);
            c.Resume();
            return c;
        }

        internal void Stop()
        {
            done = true;
            World.coroutines.Remove(this);
        }

        internal bool Ready()
        {
            if (done) return false;
            if (waitOn != null) return waitOn.done;
            if (waitOp != null) return waitOp.isDone;
            return World.frameCount > waitFrame && World.time + 1e-6 >= waitUntil;
        }

        internal void Resume()
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (done) return;
            if (!more) { Stop(); return; }
            var current = routine.Current;
            waitFrame = World.frameCount;
            waitUntil = 0;
            waitOn = null;
            waitOp = current as AsyncOperation;
            if (current is WaitForSeconds w) waitUntil = World.time + w.seconds;
            else if (current is Coroutine other) waitOn = other;
            else if (current is IEnumerator nested) waitOn = Start(owner, nested);
        }
    }
}
