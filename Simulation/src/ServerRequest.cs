/*
 * Base for server operations. Execute gets a RequestDispatcher from the profile service before
 * SendRequest runs, and each response runs the base handling and then the optional onCompleted
 * callback.
 */
using System;
using ExitGames.Client.Photon;

internal abstract class ServerRequest : OperationHandler<ResponseData>
{
	protected Action onCompleted;

	public ServerRequest(string label, string name, int code) : base(label, name, code)
	{
	}

	/// <summary>
	/// Every subclass reports operation code 0 unless it overrides this again.
	/// </summary>
	protected override byte GetOperationCode()
	{
		return 0;
	}

	public override void Execute()
	{
		// Fetches the profile first, then sends the request; failures go to OnOperationError.
		ProfileServiceSingleton.Instance().RequestProfile(new Action<RequestDispatcher>(SendRequest), new Action<Exception>(OnOperationError));
	}

	protected override void OnOperationResponse(OperationResponse response)
	{
		base.OnOperationResponse(response);
		if (onCompleted != null)
		{
			onCompleted();
		}
	}
}
