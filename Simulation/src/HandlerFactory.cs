/*
 * Creates a handler of the requested type with its parameterless constructor and attaches the
 * callback before returning it.
 */
using System;

internal sealed class HandlerFactory : IHandlerFactory
{
	public HandlerFactory()
	{
	}

	public Handler CreateHandler<Handler, CallBackArg>(Action<CallBackArg> callback) where Handler : CallbackHolder<CallBackArg>, new()
	{
		Handler handler = Activator.CreateInstance<Handler>();
		handler.SetCompletionHandler(callback);
		return handler;
	}
}
