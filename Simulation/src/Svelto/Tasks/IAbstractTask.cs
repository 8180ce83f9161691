/*
 * Defines the base task contract with done and progress state. OnComplete registers a callback
 * taking a bool and returns the task, so calls can be chained.
 */
using System;

namespace Svelto.Tasks
{
    public interface IAbstractTask
    {
	    IAbstractTask OnComplete(Action<bool> onComplete);

        bool isDone { get; }
        float progress { get; }
    }
}
