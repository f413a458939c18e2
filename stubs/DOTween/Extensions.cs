// Stand-in for DOTween 1.x (DG.Tweening): the Transform shortcuts and the settings/control extensions.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// Snapping is ignored in this stub, here and in DOLocalMove, DOLocalMoveX and
        /// DOLocalMoveY. DOTween rounds the tweened values to whole numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vec(target, duration, () => target.position, v => target.position = v, endValue);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vec(target, duration, () => target.localPosition, v => target.localPosition = v, endValue);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Float(() => target.localPosition.x, x =>
            {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(x, p.y, p.z);
            }, endValue, duration, target);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Float(() => target.localPosition.y, y =>
            {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(p.x, y, p.z);
            }, endValue, duration, target);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vec(target, duration, () => target.localScale, v => target.localScale = v, endValue);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return DOTween.Float(() => target.localScale.y, y =>
            {
                Vector3 s = target.localScale;
                target.localScale = new Vector3(s.x, y, s.z);
            }, endValue, duration, target);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rot(target, duration, () => target.rotation, q => target.rotation = q, endValue, mode);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rot(target, duration, () => target.localRotation, q => target.localRotation = q, endValue, mode);
        }

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            Tweener t = DOTween.Make(target, duration, () =>
            {
                Vector3 a = target.localScale;
                return f => target.localScale = a + punch * Wave(f, vibrato, elasticity);
            });
            t.ease = Ease.Linear;
            return t;
        }

        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            Tweener t = DOTween.Make(target, duration, () =>
            {
                Vector3 a = target.localRotation.eulerAngles;
                return f => target.localRotation = Quaternion.Euler(a + punch * Wave(f, vibrato, elasticity));
            });
            t.ease = Ease.Linear;
            return t;
        }

        static Tweener Vec(Transform target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end)
        {
            return DOTween.Make(target, duration, () =>
            {
                Vector3 a = get();
                return f => set(a + (end - a) * f);
            });
        }

        static Tweener Rot(Transform target, float duration, Func<Quaternion> get, Action<Quaternion> set, Vector3 end, RotateMode mode)
        {
            return DOTween.Make(target, duration, () =>
            {
                Quaternion a = get();
                if (mode == RotateMode.FastBeyond360)
                {
                    Vector3 e = a.eulerAngles;
                    return f => set(Quaternion.Euler(e + (end - e) * f));
                }
                Quaternion b = Quaternion.Euler(end);
                return f => set(Quaternion.Slerp(a, b, f));
            });
        }

        /// <summary>A punch: swings out and back 'vibrato' times, shrinking to nothing at the end.</summary>
        static float Wave(float f, int vibrato, float elasticity)
        {
            float s = (float)Math.Sin(Math.PI * Math.Max(vibrato, 1) * f) * (1f - f);
            return s < 0f ? s * elasticity : s;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(t);
            return s;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null)
            {
                t.DoKill(complete);
            }
        }
    }
}
