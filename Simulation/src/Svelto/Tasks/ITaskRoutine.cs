/*
 * Defines a routine over an IEnumerator, supplied either as a provider function or directly to
 * Start, with pause, resume and stop. The setter and both Start overloads return the routine so
 * calls can be chained, and the onComplete flag defaults to true.
 */
using System;
using System.Collections;

namespace Svelto.Tasks
{
    public interface ITaskRoutine
    {
        ITaskRoutine SetEnumeratorProvider(Func<IEnumerator> task);
        ITaskRoutine Start(bool onComplete = true);
        ITaskRoutine Start(IEnumerator enumerator, bool onComplete = true);
        void Pause();
        void Resume();
        void Stop();
    }
}
