// Stand-in for DOTween: tweens on transforms and virtual values, moved each frame (linearly) by a
// MonoBehaviour on a kept object made at first use. A tween whose target is destroyed stops
// without error and without its OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate void TweenCallback<in T>(T value);

    /// <summary>
    /// Only Fast exists here, and DOLocalRotate ignores the mode; DOTween also offers FastBeyond360
    /// and the axis-add modes.
    /// </summary>
    public enum RotateMode
    {
        Fast
    }

    public class Tween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static GameObject driver;

        readonly Object target;
        readonly float duration;
        readonly Action<float> apply;
        float elapsed;
        TweenCallback onComplete;

        internal Tween(Object target, float duration, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
            if (!driver)
            {
                driver = new GameObject("[DOTween]");
                driver.AddComponent<TweenDriver>();
                Object.DontDestroyOnLoad(driver);
            }
            tweens.Add(this);
        }

        public Tween OnComplete(TweenCallback action)
        {
            onComplete += action;
            return this;
        }

        internal static void StepAll()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.target is not null && !tween.target)
                {
                    tweens.Remove(tween);
                    continue;
                }
                tween.elapsed += Time.deltaTime;
                // Progress goes into apply with no easing, whereas DOTween's default ease is
                // OutQuad; a zero duration completes the tween on its first step.
                float t = tween.duration > 0 ? Math.Min(1, tween.elapsed / tween.duration) : 1;
                tween.apply?.Invoke(t);
                if (t >= 1)
                {
                    tweens.Remove(tween);
                    tween.onComplete?.Invoke();
                }
            }
        }
    }

    class TweenDriver : MonoBehaviour
    {
        void Update()
        {
            Tween.StepAll();
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.position;
            return new Tween(target, duration, t => target.position = Vector3.Lerp(start, endValue, t));
        }

        public static Tween DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            Quaternion start = target.localRotation;
            Quaternion end = Quaternion.Euler(endValue);
            return new Tween(target, duration, t => target.localRotation = Quaternion.Slerp(start, end, t));
        }

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localScale;
            return new Tween(target, duration, t => target.localScale = Vector3.Lerp(start, endValue, t));
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback)
        {
            return new Tween(null, delay, null).OnComplete(callback);
        }

        public static Tween Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            return new Tween(null, duration, t => onVirtualUpdate(from + (to - from) * t));
        }
    }
}

namespace DG.Tweening.Plugins.Core.PathCore
{
    // MainPanel imports this namespace and uses nothing from it.
    class Path
    {
    }
}
