// Stand-in for DOTween 1.x (DG.Tweening): tweens, sequences and the engine-clock driver.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// The stub lists only nine of DOTween's eases, and every other ease falls back to linear. The
    /// real enum begins with Unset and has many more members, so the numbers differ and only the
    /// names match.
    /// </summary>
    public enum Ease { Linear, InQuad, OutQuad, InOutQuad, InOutSine, InBack, OutBack, InOutBack, OutBounce }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, FastBeyond360 }
    public enum LogBehaviour { Default, Verbose, ErrorsOnly }

    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);

    public interface IDOTweenInit
    {
    }

    /// <summary>A tween or sequence: a delay, then duration seconds per loop.</summary>
    public abstract class Tween
    {
        internal object target;
        internal float delay;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool killed;
        internal bool started;
        internal bool completed;
        internal float elapsed;
        internal bool nested;

        internal abstract void Render(float fraction);

        internal virtual bool TargetGone()
        {
            UnityEngine.Object o = target as UnityEngine.Object;
            return target != null && o == null;
        }

        internal float Span
        {
            get { return delay + duration * Math.Max(loops, 1); }
        }

        /// <summary>Shows the tween at 'time' seconds after it began; true once it has ended.</summary>
        internal bool Goto(float time)
        {
            if (time < delay)
            {
                return false;
            }
            started = true;
            float t = time - delay;
            int loop;
            float frac;
            bool done = loops >= 0 && t >= duration * Math.Max(loops, 1);
            if (done || duration <= 0f)
            {
                loop = Math.Max(loops, 1) - 1;
                frac = 1f;
            }
            else
            {
                loop = (int)(t / duration);
                frac = t / duration - loop;
            }
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                frac = 1f - frac;
            }
            Render(frac);
            return done;
        }

        internal void Step(float dt)
        {
            elapsed += dt;
            if (Goto(elapsed) && !killed)
            {
                Finish();
            }
        }

        internal void Finish()
        {
            killed = true;
            if (!completed)
            {
                completed = true;
                if (onComplete != null)
                {
                    onComplete();
                }
            }
        }

        internal void DoKill(bool complete)
        {
            if (killed)
            {
                return;
            }
            if (complete && loops >= 0)
            {
                Goto(Span);
                if (!killed)
                {
                    Finish();
                }
            }
            killed = true;
        }
    }

    /// <summary>A tween of one value; 'setup' reads the start value and returns what applies an eased fraction.</summary>
    public class Tweener : Tween
    {
        internal Func<Action<float>> setup;
        Action<float> mApply;

        internal Tweener()
        {
        }

        internal override void Render(float fraction)
        {
            if (TargetGone())
            {
                killed = true;
                return;
            }
            if (mApply == null)
            {
                mApply = setup();
            }
            mApply(Easing.Apply(ease, fraction));
        }
    }

    /// <summary>Tweens placed one after another on a timeline.</summary>
    public class Sequence : Tween
    {
        internal readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        internal void Add(Tween t)
        {
            DOTween.Remove(t);
            t.nested = true;
            items.Add(new KeyValuePair<float, Tween>(duration, t));
            duration += t.Span;
        }

        internal override bool TargetGone()
        {
            return false;
        }

        internal override void Render(float fraction)
        {
            float position = Easing.Apply(ease, fraction) * duration;
            foreach (KeyValuePair<float, Tween> item in items)
            {
                Tween t = item.Value;
                if (position < item.Key || t.completed || t.killed)
                {
                    continue;
                }
                if (t.Goto(position - item.Key) && !t.killed)
                {
                    t.Finish();
                }
            }
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> sActive = new List<Tween>();
        static DOTweenComponent sDriver;
        static bool sHadDriver;

        /// <summary>
        /// All three arguments are ignored here, unlike DOTween, which applies them. The stub only
        /// makes sure the driver object exists.
        /// </summary>
        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            return EnsureDriver();
        }

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Float(() => getter(), setter, endValue, duration, null);
        }

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return Float(() => startValue, setter, endValue, duration, null);
        }

        /// <summary>
        /// The stub matches only a tween's target because it has no ids, unlike DOTween, which also
        /// kills by id. Tweens from To have no target, so Kill never reaches them.
        /// </summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int count = 0;
            foreach (Tween t in sActive.ToArray())
            {
                if (!t.killed && t.target != null && t.target.Equals(targetOrId))
                {
                    t.DoKill(complete);
                    count++;
                }
            }
            return count;
        }

        internal static Tweener Float(Func<float> from, DOSetter<float> setter, float to, float duration, object target)
        {
            return Make(target, duration, () =>
            {
                float a = from();
                return f => setter(a + (to - a) * f);
            });
        }

        internal static Tweener Make(object target, float duration, Func<Action<float>> setup)
        {
            Tweener t = new Tweener();
            t.target = target;
            t.duration = duration;
            t.setup = setup;
            return Add(t);
        }

        static T Add<T>(T t) where T : Tween
        {
            EnsureDriver();
            sActive.Add(t);
            return t;
        }

        internal static void Remove(Tween t)
        {
            sActive.Remove(t);
        }

        static DOTweenComponent EnsureDriver()
        {
            if (sDriver == null)
            {
                if (sHadDriver)
                {
                    // The driver only goes with an engine reset; the old world's tweens go with it.
                    sActive.Clear();
                }
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                sDriver = go.AddComponent<DOTweenComponent>();
                sHadDriver = true;
            }
            return sDriver;
        }

        /// <summary>Advances every running tween; called by the driver each frame.</summary>
        internal static void Update(float dt)
        {
            foreach (Tween t in sActive.ToArray())
            {
                if (t.killed)
                {
                    continue;
                }
                if (t.TargetGone())
                {
                    t.killed = true;
                    continue;
                }
                try
                {
                    t.Step(dt);
                }
                catch (Exception e)
                {
                    t.killed = true;
                    Debug.LogError("DOTween: " + e);
                }
            }
            sActive.RemoveAll(t => t.killed);
        }
    }

    /// <summary>The hidden driver object's behaviour: moves every tween on by Time.deltaTime.</summary>
    public class DOTweenComponent : MonoBehaviour, IDOTweenInit
    {
        void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }

    static class Easing
    {
        const float C1 = 1.70158f;
        const float C2 = C1 * 1.525f;
        const float C3 = C1 + 1f;

        public static float Apply(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return 1f - (1f - t) * (1f - t);
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case Ease.InOutSine: return (float)(-(Math.Cos(Math.PI * t) - 1.0) / 2.0);
                case Ease.InBack: return C3 * t * t * t - C1 * t * t;
                case Ease.OutBack: return 1f + C3 * (t - 1f) * (t - 1f) * (t - 1f) + C1 * (t - 1f) * (t - 1f);
                case Ease.InOutBack:
                    return t < 0.5f
                        ? (2f * t) * (2f * t) * ((C2 + 1f) * 2f * t - C2) / 2f
                        : ((2f * t - 2f) * (2f * t - 2f) * ((C2 + 1f) * (2f * t - 2f) + C2) + 2f) / 2f;
                case Ease.OutBounce: return Bounce(t);
                default: return t;
            }
        }

        static float Bounce(float t)
        {
            const float n = 7.5625f;
            const float d = 2.75f;
            if (t < 1f / d)
            {
                return n * t * t;
            }
            if (t < 2f / d)
            {
                t -= 1.5f / d;
                return n * t * t + 0.75f;
            }
            if (t < 2.5f / d)
            {
                t -= 2.25f / d;
                return n * t * t + 0.9375f;
            }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }
    }
}
