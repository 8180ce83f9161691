/*
 * Keeps a multicast Action seeded with a shared no-op delegate, so Raise can call it without a
 * null check when nothing is subscribed; Subscribe and Unsubscribe lock the instance.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class CallbackList
{
	public CallbackList()
	{
		if (emptyCallback == null)
		{
			emptyCallback = DoNothing;
		}
		callbacks = emptyCallback;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void Subscribe(Action callback)
	{
		callbacks += callback;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void Unsubscribe(Action callback)
	{
		callbacks -= callback;
	}

	public void Raise()
	{
		callbacks();
	}

	private static void DoNothing()
	{
	}

	private Action callbacks;

	private static Action emptyCallback;
}
