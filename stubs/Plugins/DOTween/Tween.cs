// Stand-in for DOTween: what tweens and sequences share. A tween plays on the engine clock from
// the frame after it is made, unless a sequence holds it; it may loop (-1: for ever), from the
// start again or back and forth.
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal Ease ease = Ease.OutQuad;

        internal int loops = 1;

        internal LoopType loopType = LoopType.Restart;

        internal bool relative;

        internal bool inSequence;

        private float _elapsed;

        /// <summary>
        /// The length of one loop.
        /// </summary>
        internal abstract float LoopDuration { get; }

        /// <summary>
        /// Applies the values of a point of one loop, 0 at its start and 1 at its end.
        /// </summary>
        internal abstract void Apply(float position);

        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tween SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        public Tween SetRelative()
        {
            relative = true;
            return this;
        }

        /// <summary>
        /// Moves to a time from the start, loops included; true once the last loop has ended.
        /// </summary>
        internal bool Goto(float time)
        {
            float length = LoopDuration;
            if (length <= 0f)
            {
                Apply(loopType == LoopType.Yoyo && loops > 0 && loops % 2 == 0 ? 0f : 1f);
                return true;
            }
            int loop = (int)(time / length);
            bool done = loops >= 0 && loop >= loops;
            if (done)
            {
                loop = loops - 1;
            }
            float position = done ? 1f : (time - loop * length) / length;
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                position = 1f - position;
            }
            Apply(position);
            return done;
        }

        internal bool Advance(float deltaTime)
        {
            _elapsed += deltaTime;
            return Goto(_elapsed);
        }

        internal float Eased(float position)
        {
            switch (ease)
            {
                case Ease.OutQuad:
                    return position * (2f - position);
                case Ease.OutBack:
                    const float overshoot = 1.70158f;
                    float p = position - 1f;
                    return p * p * ((overshoot + 1f) * p + overshoot) + 1f;
                default:
                    return position;
            }
        }
    }
}
