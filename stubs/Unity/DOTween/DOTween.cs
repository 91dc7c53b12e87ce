// Stand-in for DOTween (DG.Tweening): local-move tweens and delayed calls, advanced each frame by a runner object.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal float duration, elapsed;
        internal bool started, killed, ignoreTimeScale;
        internal UnityEngine.Object owner;
        internal TweenCallback onComplete;

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete)
            {
                if (!started) Begin();
                started = true;
                Apply(1f);
                killed = true;
                if (onComplete != null) onComplete();
            }
            killed = true;
        }

        internal virtual void Begin()
        {
        }

        internal virtual void Apply(float t)
        {
        }

        /// <summary>Moves the tween on; false once it is done or its target is gone.</summary>
        internal bool Step(float dt)
        {
            if (killed) return false;
            if ((object)owner != null && !owner)
            {
                killed = true;
                return false;
            }
            if (!started)
            {
                started = true;
                Begin();
            }
            elapsed += dt;
            float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
            Apply(t);
            if (t < 1f) return true;
            killed = true;
            if (onComplete != null) onComplete();
            return false;
        }
    }

    public class Tweener : Tween
    {
    }

    /// <summary>Moves a transform's local position on the chosen axes, easing out (DOTween's default OutQuad).</summary>
    sealed class LocalMoveTweener : Tweener
    {
        internal Transform target;
        internal Vector3 from, to;
        internal bool x = true, y = true, z = true, snapping;

        internal override void Begin()
        {
            from = target.localPosition;
        }

        internal override void Apply(float t)
        {
            float e = 1f - (1f - t) * (1f - t);
            Vector3 p = target.localPosition;
            if (x) p.x = Value(from.x, to.x, e);
            if (y) p.y = Value(from.y, to.y, e);
            if (z) p.z = Value(from.z, to.z, e);
            target.localPosition = p;
        }

        float Value(float a, float b, float e)
        {
            float v = e >= 1f ? b : a + (b - a) * e;
            return snapping ? Mathf.Round(v) : v;
        }
    }

    static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent runner;

        internal static T Add<T>(T tween) where T : Tween
        {
            // A new scene (PlayerLoop.Reset) leaves the old runner out of it: start over with a new one.
            if (runner == null || !runner.gameObject.activeInHierarchy)
            {
                // Tweens still queued from the old runner are dropped here, including DelayedCall
                // tweens that have no target. DOTween instead keeps its [DOTween] object across
                // scene loads and goes on running such tweens.
                tweens.Clear();
                runner = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
            }
            tweens.Add(tween);
            return tween;
        }

        internal static void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                bool alive;
                try
                {
                    alive = t.Step(t.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime * Time.timeScale);
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    alive = false;
                    t.killed = true;
                }
                if (!alive) tweens.Remove(t);
            }
        }
    }

    class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            TweenManager.Update();
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return TweenManager.Add(new LocalMoveTweener { target = target, owner = target, to = endValue, duration = duration, snapping = snapping });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return TweenManager.Add(new LocalMoveTweener { target = target, owner = target, to = new Vector3(0f, endValue, 0f), x = false, z = false, duration = duration, snapping = snapping });
        }
    }

    public static class DOVirtual
    {
        /// <summary>Calls back once the delay has passed (real time by default).</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            return TweenManager.Add(new Tween { duration = delay, ignoreTimeScale = ignoreTimeScale, onComplete = callback });
        }
    }
}
