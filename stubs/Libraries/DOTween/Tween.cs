// Stands in for DOTween (DG.Tweening): the tween, its settings and the eases the game uses.
using System;
using V4 = System.Numerics.Vector4;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InCubic,
        InOutCubic,
        OutBounce,
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
    }

    public enum UpdateType
    {
        Normal,
        Late,
    }

    public delegate void TweenCallback();

    /// <summary>
    /// Moves a value of up to four numbers from its start to its end over the duration, as the
    /// frames of DOTween's driver step it.
    /// </summary>
    public class Tween
    {
        public object id;

        internal readonly UnityEngine.Object target;
        internal UpdateType updateType = UpdateType.Normal;
        internal bool isIndependentUpdate;

        private V4 start;
        private V4 end;
        private readonly Action<V4> setter;
        private readonly float duration;
        private float elapsed;
        private Ease ease = Ease.Linear;
        private int loops = 1;
        private LoopType loopType = LoopType.Restart;
        private TweenCallback onComplete;

        internal Tween(UnityEngine.Object target, V4 start, V4 end, float duration, Action<V4> setter)
        {
            this.target = target;
            this.start = start;
            this.end = end;
            this.duration = duration;
            this.setter = setter;
            DOTween.Add(this);
        }

        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        /// <summary>
        /// -1 loops for ever.
        /// </summary>
        public Tween SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        /// <summary>
        /// True runs on unscaled time, so the tween goes on while Time.timeScale is 0.
        /// </summary>
        public Tween SetUpdate(bool isIndependentUpdate)
        {
            return SetUpdate(UpdateType.Normal, isIndependentUpdate);
        }

        public Tween SetUpdate(UpdateType updateType, bool isIndependentUpdate)
        {
            this.updateType = updateType;
            this.isIndependentUpdate = isIndependentUpdate;
            return this;
        }

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        /// <summary>
        /// Swaps start and end: the target jumps to the given value and tweens back to where it was.
        /// </summary>
        public Tween From()
        {
            V4 oldStart = start;
            start = end;
            end = oldStart;
            setter(start);
            return this;
        }

        /// <summary>
        /// Advances by dt seconds and applies the value; returns true once the last loop has ended.
        /// </summary>
        internal bool Step(float dt)
        {
            elapsed += dt;
            bool done = duration <= 0 || (loops >= 0 && elapsed >= duration * loops);
            int loop = done ? Math.Max(loops, 1) - 1 : (int)(elapsed / duration);
            float t = done ? 1 : elapsed / duration - loop;
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                t = 1 - t;
            }
            setter(V4.Lerp(start, end, Evaluate(ease, t)));
            if (done && onComplete != null)
            {
                onComplete();
            }
            return done;
        }

        private static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InCubic:
                    return t * t * t;
                case Ease.InOutCubic:
                    return t < 0.5f ? 4 * t * t * t : 1 - (float)Math.Pow(2 - 2 * t, 3) / 2;
                case Ease.OutBounce:
                    if (t < 1 / 2.75f)
                        return 7.5625f * t * t;
                    if (t < 2 / 2.75f)
                        return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
                    if (t < 2.5f / 2.75f)
                        return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
                    return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
                default:
                    return t;
            }
        }
    }
}
