// Stand-in for DOTween: a tween of one value read and written through a getter and a setter,
// from the value it has when the tween starts to the end value (or by it, when relative).
using System;
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener : Tween
    {
        private readonly Func<Vector3> _getter;

        private readonly Action<Vector3> _setter;

        private readonly Vector3 _endValue;

        private readonly float _duration;

        private readonly bool _angles;

        private bool _started;

        private Vector3 _startValue;

        internal Tweener(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration, bool angles)
        {
            _getter = getter;
            _setter = setter;
            _endValue = endValue;
            _duration = duration;
            _angles = angles;
        }

        internal override float LoopDuration
        {
            get { return _duration; }
        }

        internal override void Apply(float position)
        {
            if (!_started)
            {
                _started = true;
                _startValue = _getter();
            }
            Vector3 change = relative ? _endValue : _endValue - _startValue;
            if (_angles && !relative)
            {
                // euler angles turn the short way round
                change = new Vector3(ShortTurn(_startValue.x, _endValue.x), ShortTurn(_startValue.y, _endValue.y), ShortTurn(_startValue.z, _endValue.z));
            }
            _setter(_startValue + change * Eased(position));
        }

        // the turn from one angle to another, in -180..180 degrees
        private static float ShortTurn(float from, float to)
        {
            return ((to - from) % 360f + 540f) % 360f - 180f;
        }
    }
}
