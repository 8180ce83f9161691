/// <summary>
/// Creates a Handler, a CallbackHolder with a parameterless constructor, from a one-argument
/// callback.
/// </summary>
internal interface IHandlerFactory
{
	Handler CreateHandler<Handler, CallBackArg>(System.Action<CallBackArg> callback) where Handler : CallbackHolder<CallBackArg>, new();
}
