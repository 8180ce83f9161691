/*
 * Sends an injected string-to-object dictionary as operation 25 under parameter key 30. The same
 * dictionary is stored in ChatSessionState.cachedProfile before the base Execute runs. SetAnswer
 * stores the answer on the base class.
 */
using System.Collections.Generic;
using Svelto.ServiceLayer;

sealed class PlayerDataSyncRequest : ServiceActionBase, IServiceRequest<Dictionary<string, object>>, ISaveOptInSettingsRequest
{
	Dictionary<string, object> parameters;
	public PlayerDataSyncRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700166284), 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return 25;
	}

	public void Inject(Dictionary<string, object> data)
	{
		parameters = data;
	}

	public IServiceRequest SetAnswer(IServiceAnswer serviceAnswer)
	{
		this.serviceAnswer = serviceAnswer;

		return this;
	}

	public override void Execute()
	{
		if(ChatSessionState.cachedProfile == null)
		{
			ChatSessionState.cachedProfile = new Dictionary<string, object>();
		}
		// The cache holds a reference to the injected dictionary itself, not a copy, so later
		// changes the caller makes to it also show up in the cache.
		ChatSessionState.cachedProfile = parameters;

		// The cache is updated before anything the base Execute does.
		base.Execute();
	}

	protected override ExitGames.Client.Photon.OperationRequest BuildOperationRequest()
	{
		ExitGames.Client.Photon.OperationRequest result = new ExitGames.Client.Photon.OperationRequest();
		Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
		dictionary[(byte)30] = parameters;
		result.Parameters = dictionary;
		result.OperationCode = GetOperationCode();

		return result;
	}
}
