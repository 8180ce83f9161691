using System;

internal class CallbackHolder<T0> : IEventHandler<T0>, IEventHandler2
{
	private Action<T0> _callback;
	public void SetCompletionHandler(Action<T0> value)
	{
		_callback = value;
	}

	protected void Notify(T0 entity)
	{
		// Throws NullReferenceException if SetCompletionHandler has not been called.
		_callback(entity);
	}
}
