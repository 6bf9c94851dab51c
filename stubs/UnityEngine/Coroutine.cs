// Stand-in for the Unity engine (UnityEngine): coroutines, stepped once per Engine.Frame after Update.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Routine;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal float ResumeAt;
        internal Coroutine WaitFor;
        internal int StartFrame;
        internal bool Done;
    }

    internal static class Coroutines
    {
        private static readonly List<Coroutine> _running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy || !owner.gameObject.InScene)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { Owner = owner, Routine = routine, StartFrame = Time.frameCount };
            c.Stack.Push(routine);
            _running.Add(c);
            Step(c);
            return c;
        }

        internal static void Stop(Coroutine c)
        {
            if (c == null) return;
            c.Done = true;
            _running.Remove(c);
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var c in _running.ToArray())
            {
                if (c.Owner == owner && c.Routine == routine) Stop(c);
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            if (_running.Count == 0) return;
            foreach (var c in _running.ToArray())
            {
                if (ReferenceEquals(c.Owner, owner)) Stop(c);
            }
        }

        internal static void Clear() => _running.Clear();

        internal static void StepAll()
        {
            foreach (var c in _running.ToArray())
            {
                if (!c.Done && c.StartFrame != Time.frameCount) Step(c);
            }
        }

        private static void Step(Coroutine c)
        {
            if (c.WaitFor != null)
            {
                if (!c.WaitFor.Done) return;
                c.WaitFor = null;
            }
            if (Time.time + 1E-05f < c.ResumeAt) return;
            while (!c.Done)
            {
                var top = c.Stack.Peek();
                if (!top.MoveNext())
                {
                    c.Stack.Pop();
                    if (c.Stack.Count == 0) Stop(c);
                    continue;
                }
                switch (top.Current)
                {
                    case WaitForSeconds w:
                        c.ResumeAt = Time.time + w.Seconds;
                        return;
                    case Coroutine other:
                        if (!other.Done)
                        {
                            c.WaitFor = other;
                            return;
                        }
                        continue;
                    case IEnumerator nested:
                        c.Stack.Push(nested);
                        continue;
                    default:
                        return;
                }
            }
        }
    }
}
