/// <summary>
/// Creates handlers from callbacks of one, two or no arguments, constrained to IEventHandler,
/// DualDataListener and IVoidListener respectively.
/// </summary>
internal interface IHandlerFactory2
{
	Handler CreateHandler<Handler, CallBackArg>(System.Action<CallBackArg> callback) where Handler : IEventHandler<CallBackArg>;
	Handler CreateHandler<Handler, CallBackArg1, CallbackArg2>(System.Action<CallBackArg1, CallbackArg2> callback) where Handler : DualDataListener<CallBackArg1, CallbackArg2>;
	Handler CreateHandler<Handler>(System.Action callback) where Handler : IVoidListener;
}
