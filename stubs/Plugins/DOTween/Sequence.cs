// Stand-in for DOTween: tweens placed on one time line (one after another, together, or at a
// time) and played as one tween.
using System.Collections.Generic;

namespace DG.Tweening
{
    public class Sequence : Tween
    {
        private readonly List<KeyValuePair<float, Tween>> _items = new List<KeyValuePair<float, Tween>>();

        private float _duration;

        private float _lastStart;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        internal override float LoopDuration
        {
            get { return _duration; }
        }

        public Sequence Append(Tween t)
        {
            return Insert(_duration, t);
        }

        /// <summary>
        /// Adds the tween at the start of the last one added.
        /// </summary>
        public Sequence Join(Tween t)
        {
            return Insert(_lastStart, t);
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            DOTween.Stop(t);
            t.inSequence = true;
            _items.Add(new KeyValuePair<float, Tween>(atPosition, t));
            _lastStart = atPosition;
            _duration = System.Math.Max(_duration, atPosition + TotalDuration(t));
            return this;
        }

        /// <summary>
        /// The length of the whole sequence, loops included (-1 loops: infinite).
        /// </summary>
        public float Duration()
        {
            return TotalDuration(this);
        }

        internal override void Apply(float position)
        {
            float time = Eased(position) * _duration;
            foreach (KeyValuePair<float, Tween> item in _items)
            {
                if (time >= item.Key)
                {
                    item.Value.Goto(time - item.Key);
                }
            }
        }

        private static float TotalDuration(Tween t)
        {
            return t.loops < 0 ? float.PositiveInfinity : t.LoopDuration * t.loops;
        }
    }
}
