// Stand-in for the DOTween package (DG.Tweening): DOMoveY tweens on a transform, eased and
// advanced each frame by PlayerLoop, with an OnComplete callback. Written from what src/ calls;
// not the package's code.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only two of DOTween's ease types exist here.
    /// </summary>
    public enum Ease { Linear, OutQuint }

    public delegate void TweenCallback();

    public class Tween
    {
        internal Transform target;
        internal float fromY, toY, duration, elapsed;
        /// <summary>
        /// OutQuint is the default ease here, while DOTween's own default ease type is OutQuad.
        /// </summary>
        internal Ease ease = Ease.OutQuint;
        internal TweenCallback onComplete;

        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        internal float Eased(float t)
        {
            return ease == Ease.Linear ? t : 1 - (float)Math.Pow(1 - t, 5);
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static void Tick(float deltaTime)
        {
            foreach (Tween t in tweens.ToList()) {
                if (t.target == null) {
                    tweens.Remove(t);
                    continue;
                }
                t.elapsed += deltaTime;
                bool done = t.elapsed >= t.duration;
                float y = done ? t.toY : t.fromY + (t.toY - t.fromY) * t.Eased(t.elapsed / t.duration);
                Vector3 p = t.target.position;
                t.target.position = new Vector3(p.x, y, p.z);
                if (!done) continue;
                tweens.Remove(t);
                try {
                    if (t.onComplete != null) t.onComplete();
                }
                catch (Exception e) {
                    Debug.LogException(e);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMoveY(this Transform target, float endValue, float duration)
        {
            Tween t = new Tween { target = target, fromY = target.position.y, toY = endValue, duration = duration };
            DOTween.tweens.Add(t);
            return t;
        }
    }
}

namespace DG.Tweening.Core { }
namespace DG.Tweening.Plugins.Options { }
