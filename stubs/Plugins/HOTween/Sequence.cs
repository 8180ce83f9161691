// Stand-in for HOTween: tweens played one after another. A sequence waits for Play.
using System.Collections.Generic;

namespace Holoville.HOTween
{
    public class Sequence : TweenComponent
    {
        private readonly List<KeyValuePair<float, TweenComponent>> _items = new List<KeyValuePair<float, TweenComponent>>();

        private float _duration;

        public Sequence()
        {
        }

        public Sequence(SequenceParms parms)
        {
            onComplete = parms.onComplete;
            onUpdate = parms.onUpdate;
        }

        internal override float Duration
        {
            get { return _duration; }
        }

        /// <summary>
        /// Adds the tween at the end; the sequence plays it from then on.
        /// </summary>
        public float Append(TweenComponent twMember)
        {
            HOTween.Stop(twMember);
            twMember.playing = false;
            _items.Add(new KeyValuePair<float, TweenComponent>(_duration, twMember));
            _duration += twMember.Duration;
            return _duration;
        }

        /// <summary>
        /// Adds a wait at the end.
        /// </summary>
        public void AppendInterval(float duration)
        {
            _duration += duration;
        }

        internal override void Goto(float time)
        {
            if (time <= 0f)
            {
                for (int i = _items.Count - 1; i >= 0; i--)
                {
                    _items[i].Value.Goto(0f);
                }
                return;
            }
            foreach (KeyValuePair<float, TweenComponent> item in _items)
            {
                if (time >= item.Key && !item.Value.killed)
                {
                    item.Value.Goto(System.Math.Min(time - item.Key, item.Value.Duration));
                }
            }
        }
    }
}
