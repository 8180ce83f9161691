/*
 * Runs a chain of two service requests and a network send. A GameGuidRequest fetches a claims
 * dictionary. Its success callback starts a ValidationRequest for the client GUID. On success,
 * that GUID, the current user name and the claims go out as a ValidateGameGuid network event. Each
 * request is created from the injected factory and run as an AsyncTask. A failure in either
 * request shows the standard error window, and the later steps are not started.
 */
using Svelto.Tasks;
using Svelto.Command;
using Svelto.IoC;
using Svelto.ServiceLayer;

sealed class GameGuidValidationCommand : ICommand
{
	[Inject]
	internal NetworkSender NetworkPublisher { private get; set; }
	[Inject]
	internal LocalServiceFactory RequestFactory { private get; set; }

	public void Execute()
	{
		var getGuidServ = ((IServiceRequestFactory)RequestFactory).Create<GameGuidRequest>();
		getGuidServ.SetAnswer(new ServiceAnswer<System.Collections.Generic.Dictionary<string, string>>(this.ReceivedClaims, this.ErrorGetClaims));
		TaskRunner.Instance.Run(new Svelto.Tasks.AsyncTask(getGuidServ), true);
	}

	void ReceivedClaims(System.Collections.Generic.Dictionary<string, string> claims)
	{
		RequestGuid(claims);
	}

	void RequestGuid(System.Collections.Generic.Dictionary<string, string> guidParams)
	{
		var getGuidServ = ((IServiceRequestFactory)RequestFactory).Create<ValidationRequest>();
		// The lambda captures guidParams, so the claims from the first request are still available
		// when the final message is built.
		getGuidServ.SetAnswer(new ServiceAnswer<string>((string clientGuid) => this.RequestedGuidSuccessRespond(clientGuid, guidParams), this.ErrorGetClaims));
		TaskRunner.Instance.Run(new Svelto.Tasks.AsyncTask(getGuidServ), true);
	}

	void RequestedGuidSuccessRespond(string clientGuid, System.Collections.Generic.Dictionary<string, string> claims)
	{
		NetworkPublisher.SendEvent(NetworkEvents.NetworkEvent.ValidateGameGuid, new DictionaryMessage(clientGuid, ServiceLocator.GetInstance().GetUserName(), claims));
	}

	/// <summary>
	/// Both requests share this failure handler, so an error in either step shows the same window.
	/// </summary>
	void ErrorGetClaims(Svelto.ServiceLayer.ServiceBehaviour behaviour)
	{
		ErrorWindow.ShowStandardErrorWindow(behaviour);
	}
}
