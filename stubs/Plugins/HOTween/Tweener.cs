// Stand-in for HOTween: a tween of some properties (or fields) of one object, by name, from the
// values they have when it starts to the given ones. It handles float, int, Vector2, Vector3 and
// Color values; a name the target lacks is skipped with a warning; a tween of a destroyed engine
// object stops.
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

        private MemberInfo[] _members;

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
                _members = new MemberInfo[_properties.Count];
                _startValues = new object[_properties.Count];
                for (int i = 0; i < _properties.Count; i++)
                {
                    _members[i] = Member(_properties[i].Key);
                    if (_members[i] == null)
                    {
                        Debug.LogWarning("HOTween: " + _target.GetType().Name + " has no property " + _properties[i].Key + "; it is not tweened");
                        continue;
                    }
                    _startValues[i] = Get(_members[i]);
                }
            }
            float t = HOTween.Ease(_ease, _duration > 0f ? Mathf.Clamp01(time / _duration) : 1f);
            for (int i = 0; i < _properties.Count; i++)
            {
                if (_members[i] != null)
                {
                    Set(_members[i], Lerp(_startValues[i], _properties[i].Value, t));
                }
            }
        }

        // The named public property or field of the target; null when it has none.
        private MemberInfo Member(string name)
        {
            MemberInfo property = _target.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
            return property ?? _target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public);
        }

        private object Get(MemberInfo member)
        {
            PropertyInfo property = member as PropertyInfo;
            return property != null ? property.GetValue(_target, null) : ((FieldInfo)member).GetValue(_target);
        }

        private void Set(MemberInfo member, object value)
        {
            PropertyInfo property = member as PropertyInfo;
            if (property != null)
            {
                property.SetValue(_target, value, null);
            }
            else
            {
                ((FieldInfo)member).SetValue(_target, value);
            }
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
