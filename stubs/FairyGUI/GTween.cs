// Stand-in for FairyGUI's GTween: delayed calls and float tweens, advanced by the stage each
// frame; a tweener's value.x is its current value.
using System.Collections.Generic;

namespace FairyGUI
{
    public delegate void GTweenCallback();

    public delegate void GTweenCallback1(GTweener tweener);

    public class TweenValue
    {
        public float x;
    }

    public class GTweener
    {
        public readonly TweenValue value = new TweenValue();
        internal float delay;
        internal float duration;
        internal float startValue;
        internal float endValue;
        float _elapsed;
        GTweenCallback1 _onUpdate;
        GTweenCallback _onComplete;

        public GTweener OnUpdate(GTweenCallback1 callback)
        {
            _onUpdate = callback;
            return this;
        }

        public GTweener OnComplete(GTweenCallback callback)
        {
            _onComplete = callback;
            return this;
        }

        /// <summary>
        /// True once it has completed.
        /// </summary>
        internal bool Step(float dt)
        {
            _elapsed += dt;
            // A small allowance, so that whole frames reach a duration despite float sums.
            float t = _elapsed - delay + 0.0001f;
            if (t < 0)
            {
                return false;
            }
            bool done = t >= duration;
            value.x = done ? endValue : startValue + (endValue - startValue) * t / duration;
            _onUpdate?.Invoke(this);
            if (done)
            {
                _onComplete?.Invoke();
            }
            return done;
        }
    }

    public static class GTween
    {
        static readonly List<GTweener> _tweens = new List<GTweener>();

        public static GTweener DelayedCall(float delay)
        {
            return Add(new GTweener { delay = delay });
        }

        public static GTweener To(float startValue, float endValue, float duration)
        {
            return Add(new GTweener { startValue = startValue, endValue = endValue, duration = duration, value = { x = startValue } });
        }

        static GTweener Add(GTweener tweener)
        {
            StageEngine.Ensure();
            _tweens.Add(tweener);
            return tweener;
        }

        /// <summary>
        /// Steps a snapshot: tweens started by a callback begin on the next frame.
        /// </summary>
        internal static void Advance(float dt)
        {
            foreach (GTweener t in _tweens.ToArray())
            {
                if (t.Step(dt))
                {
                    _tweens.Remove(t);
                }
            }
        }
    }
}
