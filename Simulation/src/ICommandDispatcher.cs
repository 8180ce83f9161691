/// <summary>
/// Dispatches commands with a handler, queues them, or dispatches plain data with optional extra
/// arguments.
/// </summary>
internal interface ICommandDispatcher
{
	void DispatchWithHandler<T>(T handler, Svelto.Command.ICommand command);
	void Enqueue<T>(T handler, Svelto.Command.ICommand command);
	void Dispatch<T>(T data);
	void Dispatch<T>(T data, params object[] args);
}
