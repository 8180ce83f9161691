// Stand-in for HOTween: a tween of some properties (or fields) of one object, by name, from the
// values they have when it starts to the given ones. It handles float, int, Vector2, Vector3 and
// Color values; a tween of a destroyed engine object stops.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
    public class Tweener : TweenComponent
    {
        private readonly object _target;

        private readonly float _duration;

        private readonly EaseType _ease;

        private readonly List<KeyValuePair<string, object>> _properties;

        private object[] _startValues;

        internal Tweener(object target, float duration, TweenParms parms)
        {
            _target = target;
            _duration = duration;
            _ease = parms.easeType;
            _properties = parms.properties;
            onComplete = parms.onComplete;
        }

        internal override float Duration
        {
            get { return _duration; }
        }

        internal override void Goto(float time)
        {
            UnityEngine.Object engineObject = _target as UnityEngine.Object;
            if (_target == null || (!ReferenceEquals(engineObject, null) && engineObject == null))
            {
                Kill();
                return;
            }
            if (_startValues == null)
            {
                _startValues = new object[_properties.Count];
                for (int i = 0; i < _properties.Count; i++)
                {
                    _startValues[i] = Get(_properties[i].Key);
                }
            }
            float t = HOTween.Ease(_ease, _duration > 0f ? Mathf.Clamp01(time / _duration) : 1f);
            for (int i = 0; i < _properties.Count; i++)
            {
                Set(_properties[i].Key, Lerp(_startValues[i], _properties[i].Value, t));
            }
        }

        private object Get(string name)
        {
            PropertyInfo property = _target.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
            if (property != null)
            {
                return property.GetValue(_target, null);
            }
            return _target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public).GetValue(_target);
        }

        private void Set(string name, object value)
        {
            PropertyInfo property = _target.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
            if (property != null)
            {
                property.SetValue(_target, value, null);
                return;
            }
            _target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public).SetValue(_target, value);
        }

        private static object Lerp(object from, object to, float t)
        {
            if (from is float f)
            {
                return f + (Convert.ToSingle(to) - f) * t;
            }
            if (from is int n)
            {
                return (int)Math.Round(n + (Convert.ToSingle(to) - n) * t);
            }
            if (from is Vector3 v3)
            {
                return Vector3.LerpUnclamped(v3, (Vector3)to, t);
            }
            if (from is Vector2 v2)
            {
                Vector2 end = (Vector2)to;
                return new Vector2(v2.x + (end.x - v2.x) * t, v2.y + (end.y - v2.y) * t);
            }
            if (from is Color c)
            {
                Color end = (Color)to;
                return new Color(c.r + (end.r - c.r) * t, c.g + (end.g - c.g) * t, c.b + (end.b - c.b) * t, c.a + (end.a - c.a) * t);
            }
            return t >= 1f ? to : from;
        }
    }
}
