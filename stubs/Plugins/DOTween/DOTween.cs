// Stand-in for DOTween: makes tweens and plays the ones not held by a sequence every frame on the
// engine clock, from a hidden object's Update.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> _running = new List<Tween>();

        private static DOTweenDriver _driver;

        public static LogBehaviour logBehaviour = LogBehaviour.ErrorsOnly;

        public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour)
        {
            DOTween.logBehaviour = logBehaviour;
        }

        public static Sequence Sequence()
        {
            return Play(new Sequence());
        }

        public static Tweener To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            return Play(new Tweener(getter, setter, endValue, duration, false));
        }

        internal static T Play<T>(T tween) where T : Tween
        {
            if (_driver == null)
            {
                GameObject host = new GameObject("DOTween");
                UnityEngine.Object.DontDestroyOnLoad(host);
                _driver = host.AddComponent<DOTweenDriver>();
            }
            _running.Add(tween);
            return tween;
        }

        internal static void Stop(Tween tween)
        {
            _running.Remove(tween);
        }

        internal static void Update(float deltaTime)
        {
            foreach (Tween tween in _running.ToArray())
            {
                if (tween.Advance(deltaTime))
                {
                    _running.Remove(tween);
                }
            }
        }
    }
}
