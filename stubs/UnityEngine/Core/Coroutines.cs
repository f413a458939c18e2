// Stand-in for UnityEngine (Unity 5.x): coroutines, yield instructions, AsyncOperation and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;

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

    public sealed class WaitForFixedUpdate : YieldInstruction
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

    public class AsyncOperation : YieldInstruction
    {
        public AsyncOperation()
        {
            allowSceneActivation = true;
        }

        public bool isDone { get; private set; }

        /// <summary>
        /// Stays 0 until the load completes and then jumps to 1, whereas Unity reports progress
        /// along the way.
        /// </summary>
        public float progress { get; private set; }

        /// <summary>
        /// Stored but never read, so the scene activates anyway, whereas Unity holds a load at
        /// progress 0.9 while this is false.
        /// </summary>
        public bool allowSceneActivation { get; set; }

        /// <summary>
        /// Called when the requested scene has loaded, at the end of the current frame or the start
        /// of the next, rather than in the background as in Unity.
        /// </summary>
        internal void Complete()
        {
            isDone = true;
            progress = 1f;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal object wait;
        internal int waitFrame;
        internal double resumeTime;
        internal int waitFixed;
        internal bool running;
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> all = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        internal static int fixedSteps;

        class InvokeEntry
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double due;
            internal float rate;
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine();
            c.owner = owner;
            c.root = routine;
            c.stack.Push(routine);
            all.Add(c);
            Advance(c);
            return c;
        }

        // Runs the coroutine until it yields something to wait for, or ends.
        static void Advance(Coroutine c)
        {
            c.running = true;
            try
            {
                while (!c.done)
                {
                    IEnumerator top = c.stack.Peek();
                    bool moved;
                    try
                    {
                        moved = top.MoveNext();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                        Finish(c);
                        return;
                    }
                    if (c.done)
                    {
                        return;
                    }
                    if (!moved)
                    {
                        c.stack.Pop();
                        if (c.stack.Count == 0)
                        {
                            Finish(c);
                            ResumeWaiters(c);
                            return;
                        }
                        continue;
                    }
                    object y = top.Current;
                    IEnumerator nested = y as IEnumerator;
                    if (nested != null)
                    {
                        c.stack.Push(nested);
                        continue;
                    }
                    c.wait = y;
                    c.waitFrame = Time.frameCountRaw;
                    c.waitFixed = fixedSteps;
                    WaitForSeconds ws = y as WaitForSeconds;
                    if (ws != null)
                    {
                        c.resumeTime = Time.timeD + ws.seconds;
                    }
                    return;
                }
            }
            finally
            {
                c.running = false;
            }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            all.Remove(c);
        }

        // A coroutine waiting on one that just ended goes on at once.
        static void ResumeWaiters(Coroutine ended)
        {
            foreach (Coroutine c in all.ToArray())
            {
                if (c.wait == ended && !c.done && !c.running && !OwnerGone(c))
                {
                    Advance(c);
                }
            }
        }

        static bool OwnerGone(Coroutine c)
        {
            MonoBehaviour o = c.owner;
            return o.destroyed || o.gameObjectRef == null || o.gameObjectRef.destroyed || !o.gameObjectRef.activeInHierarchy;
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine c in all.ToArray())
            {
                if (c.done || c.running)
                {
                    continue;
                }
                if (OwnerGone(c))
                {
                    Finish(c);
                    continue;
                }
                if (ready(c))
                {
                    Advance(c);
                }
            }
        }

        internal static void ResumeFixed()
        {
            Resume(c => c.wait is WaitForFixedUpdate && fixedSteps > c.waitFixed);
        }

        internal static void ResumeEndOfFrame()
        {
            Resume(c => c.wait is WaitForEndOfFrame);
        }

        internal static void ResumeFrame()
        {
            Resume(IsReady);
            RunInvokes();
        }

        static bool IsReady(Coroutine c)
        {
            object w = c.wait;
            if (w is WaitForEndOfFrame || w is WaitForFixedUpdate)
            {
                return false;
            }
            if (w is WaitForSeconds)
            {
                return Time.frameCountRaw > c.waitFrame && Time.timeD + 1e-5 >= c.resumeTime;
            }
            Coroutine other = w as Coroutine;
            if (other != null)
            {
                return other.done;
            }
            AsyncOperation op = w as AsyncOperation;
            if (op != null)
            {
                return op.isDone;
            }
            return Time.frameCountRaw > c.waitFrame;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in all.ToArray())
            {
                if (c.owner == (object)owner && match(c))
                {
                    Finish(c);
                }
            }
        }

        internal static void StopOwner(Component owner)
        {
            MonoBehaviour mb = owner as MonoBehaviour;
            if (mb != null)
            {
                Stop(mb, c => true);
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            InvokeEntry e = new InvokeEntry();
            e.owner = owner;
            e.method = method;
            e.due = Time.timeD + time;
            e.rate = rate;
            invokes.Add(e);
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(e => e.owner == (object)owner && (method == null || e.method == method));
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (!invokes.Contains(e))
                {
                    continue;
                }
                if (e.owner.destroyed || e.owner.gameObjectRef == null || e.owner.gameObjectRef.destroyed)
                {
                    invokes.Remove(e);
                    continue;
                }
                if (e.due > Time.timeD + 1e-5 || !e.owner.gameObjectRef.activeInHierarchy)
                {
                    continue;
                }
                if (e.rate > 0f)
                {
                    e.due += e.rate;
                }
                else
                {
                    invokes.Remove(e);
                }
                MessageCache.Invoke(e.owner, e.method, null);
            }
        }
    }
}
