/*
 * Sends a colour change for one garage slot as a Photon operation request with code 32, putting
 * the slot under key 31 and the colour map under key 33. Inject must run before the request is
 * built, because the parameters come from the copied fields; on reply the colour map is written
 * into the cached garage slot, progress reaches 1, completion callbacks get true, and only then is
 * the request marked done.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class MachineColorRequest : ServiceRequestBase, IServiceRequest<MachineColorResponse>, IAnswerableRequest
{
	public IAbstractTask OnComplete(Action<bool> action)
	{
		this.onComplete += action;
		return this;
	}

	public IServiceRequest SetAnswer(IServiceAnswer answer)
	{
		base.serviceAnswer = answer;
		return this;
	}

	public bool isDone
	{
		get
		{
			return done;
		}
		private set
		{
			done = value;
		}
	}

	public float progress
	{
		get
		{
			return progressValue;
		}
		private set
		{
			progressValue = value;
		}
	}

	public void Inject(MachineColorResponse request)
	{
		this.garageSlot = request.garageSlot;
		this.colorMap = request.colorMap;
	}

	public MachineColorRequest() : base("SetColorRequest", "SetColorRequest", 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return 32;
	}

	protected override OperationRequest BuildOperationRequest()
	{
		OperationRequest operationRequest = new OperationRequest();
		operationRequest.OperationCode = GetOperationCode();
		Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
		// Convert.ToInt32 throws OverflowException for a slot above int.MaxValue.
		dictionary[31] = Convert.ToInt32(garageSlot);
		dictionary[33] = colorMap;
		operationRequest.Parameters = dictionary;
		return operationRequest;
	}

	protected override void HandleResponse(OperationResponse response)
	{
		// The cache is updated before callbacks fire, so listeners already see the new colours;
		// the response's contents are not read.
		CachedGameData.garageSlots[garageSlot].colorMap = colorMap;

		progress = 1f;
		Action<bool> action = this.onComplete;
		if (action != null)
		{
			action(true);
		}
		// Set after the callbacks run, so a callback that reads isDone still sees false.
		isDone = true;
	}

	private uint garageSlot;

	private byte[] colorMap;

	private Action<bool> onComplete;

	private bool done;

	private float progressValue;
}
