/*
 * Reuses PausableTask objects through a thread-safe queue. Acquire takes a queued task or builds a
 * new one with the shared wrapper and runner. Wrap runs an enumerator to its end and then puts its
 * task back in the queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Svelto.DataStructures;
using Svelto.Tasks;

sealed class EnumeratorPool
{
	readonly Func<IEnumerator, PausableTask, IEnumerator> wrapper;
	readonly IRunner runner;
	readonly ThreadSafeQueue<PausableTask> pool = new ThreadSafeQueue<PausableTask>(32);

	internal EnumeratorPool(IRunner taskRunner)
	{
		runner = taskRunner;
		// The method group is turned into a delegate once, so every created task shares this one
		// instance.
		wrapper = Wrap;
	}

	internal PausableTask Acquire()
	{
		PausableTask task;
		if(pool.TryDequeue(out task))
		{
			return task;
		}
		else
		{
			return Create();
		}
	}

	IEnumerator Wrap(IEnumerator enumerator, PausableTask task)
	{
		while(enumerator.MoveNext())
		{
			yield return enumerator.Current;
		}
		pool.Enqueue(task);
	}

	PausableTask Create()
	{
		return new PausableTask(wrapper, runner);
	}
}
