// Stand-in for HOTween: the settings of a sequence: what to call on each update and at the end.
using System;

namespace Holoville.HOTween
{
    public class SequenceParms
    {
        internal Action onComplete;

        internal Action onUpdate;

        public SequenceParms OnComplete(Action function)
        {
            onComplete = function;
            return this;
        }

        public SequenceParms OnUpdate(Action function)
        {
            onUpdate = function;
            return this;
        }
    }
}
