/*
 * Base for remote requests. Execute connects through the shared ConnectionService, with
 * SendRequest as the success callback and OnOperationError on failure. It always uses channel 0,
 * and StopFetch disconnects.
 */
using System;

abstract class RemoteRequestCommand : OperationHandler<ResponseData>
{
	public RemoteRequestCommand(string name, string data, int code) : base(name, data, code)
	{
	}
	protected override byte GetChannelId()
	{
		return 0;
	}
	public override void Execute()
	{
		ConnectionService.GetInstance().Connect(new Action<RequestDispatcher>(this.SendRequest), new Action<Exception>(this.OnOperationError));
	}
	protected void StopFetch()
	{
		ConnectionService.GetInstance().Disconnect();
	}
}
