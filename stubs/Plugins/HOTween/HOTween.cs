// Stand-in for HOTween: starts tweens and runs the playing ones every frame on the engine clock,
// from a hidden object's Update.
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween
{
    public static class HOTween
    {
        private static readonly List<TweenComponent> _running = new List<TweenComponent>();

        private static HOTweenDriver _driver;

        /// <summary>
        /// Tweens the named properties of the target to their values, starting now.
        /// </summary>
        public static Tweener To(object target, float duration, TweenParms parms)
        {
            Tweener tweener = new Tweener(target, duration, parms);
            tweener.Play();
            return tweener;
        }

        internal static void Run(TweenComponent tween)
        {
            if (_driver == null)
            {
                GameObject host = new GameObject("HOTween");
                Object.DontDestroyOnLoad(host);
                _driver = host.AddComponent<HOTweenDriver>();
            }
            if (!_running.Contains(tween))
            {
                _running.Add(tween);
            }
        }

        internal static void Stop(TweenComponent tween)
        {
            _running.Remove(tween);
        }

        internal static void Update(float deltaTime)
        {
            foreach (TweenComponent tween in _running.ToArray())
            {
                if (tween.killed || !tween.playing)
                {
                    _running.Remove(tween);
                }
                else if (tween.Advance(deltaTime))
                {
                    _running.Remove(tween);
                    tween.Complete();
                }
            }
        }

        internal static float Ease(EaseType ease, float t)
        {
            switch (ease)
            {
                case EaseType.EaseInSine:
                    return 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
                case EaseType.EaseOutSine:
                    return Mathf.Sin(t * Mathf.PI * 0.5f);
                case EaseType.EaseInOutSine:
                    return 0.5f * (1f - Mathf.Cos(Mathf.PI * t));
                case EaseType.EaseInQuad:
                    return t * t;
                case EaseType.EaseOutQuad:
                    return t * (2f - t);
                default:
                    return t;
            }
        }
    }
}
