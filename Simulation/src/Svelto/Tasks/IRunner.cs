/*
 * Runs IEnumerator coroutines and can stop all of them. It exposes a settable paused flag and a
 * read-only stopped flag.
 */
using System.Collections;

namespace Svelto.Tasks
{
    public interface IRunner
    {
        void StartCoroutine(IEnumerator task);
		void StopAllCoroutines();
        bool paused { get; set; }
        bool stopped { get; }
    }
}
