// Stand-in for HOTween: the settings of a tween: the properties to tween and their end values,
// the easing, and what to call at the end.
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween
{
    public class TweenParms
    {
        internal readonly List<KeyValuePair<string, object>> properties = new List<KeyValuePair<string, object>>();

        internal EaseType easeType = EaseType.EaseOutQuad;

        internal System.Action onComplete;

        public TweenParms Prop(string propName, object endVal)
        {
            properties.Add(new KeyValuePair<string, object>(propName, endVal));
            return this;
        }

        public TweenParms Ease(EaseType easeType)
        {
            this.easeType = easeType;
            return this;
        }

        /// <summary>
        /// At the end, sends the named message with the value to the object's scripts.
        /// </summary>
        public TweenParms OnComplete(GameObject sendMessageTarget, string methodName, object value)
        {
            onComplete = delegate () { UIStandIn.Send(sendMessageTarget, methodName, value); };
            return this;
        }
    }
}
