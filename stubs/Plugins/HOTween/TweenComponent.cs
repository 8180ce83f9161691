// Stand-in for HOTween: what tweens and sequences share. A component is played by HOTween's
// runner on the engine clock, unless a sequence holds it and plays it along its own time.
using System;

namespace Holoville.HOTween
{
    public abstract class TweenComponent
    {
        protected float elapsed;

        internal Action onComplete;

        internal Action onUpdate;

        internal bool killed;

        internal bool playing;

        internal abstract float Duration { get; }

        /// <summary>
        /// Moves to a time from the start and applies the values of that time.
        /// </summary>
        internal abstract void Goto(float time);

        public void Play()
        {
            if (killed)
            {
                return;
            }
            playing = true;
            HOTween.Run(this);
        }

        public void Restart()
        {
            if (killed)
            {
                return;
            }
            elapsed = 0f;
            Goto(0f);
            Play();
        }

        public void Kill()
        {
            killed = true;
            playing = false;
        }

        /// <summary>
        /// Advances by the frame's time; true once the end is reached.
        /// </summary>
        internal bool Advance(float deltaTime)
        {
            elapsed = Math.Min(elapsed + deltaTime, Duration);
            Goto(elapsed);
            if (onUpdate != null)
            {
                onUpdate();
            }
            return elapsed >= Duration;
        }

        internal void Complete()
        {
            playing = false;
            if (onComplete != null)
            {
                onComplete();
            }
        }
    }
}
