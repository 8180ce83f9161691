/*
 * Sends machine service requests and delivers only the answer to the most recent one. Each Request
 * or Cancel bumps a counter, and the per-request context remembers the counter value at send time.
 * An answer whose value no longer matches is dropped without touching the busy flag or the
 * callbacks.
 */
using System;
using Svelto.ServiceLayer;

internal sealed class ServiceRequestGate
{
	private IServiceRequestFactory _requestFactory;

	private Action<EntryCollection> _onSuccess;

	private Action<ServiceBehaviour> _onFailure;

	private bool _isBusy;

	private uint _requestId;

	public ServiceRequestGate(IServiceRequestFactory requestFactory)
	{
		_requestFactory = requestFactory;
		SetBusy(false);
	}

	private void SetBusy(bool busy)
	{
		_isBusy = busy;
	}

	public bool IsBusy()
	{
		return _isBusy;
	}

	private void SetRequestId(uint requestId)
	{
		_requestId = requestId;
	}

	public uint GetRequestId()
	{
		return _requestId;
	}

	public void Request(MachineRequestData data, Action<EntryCollection> onSuccess, Action<ServiceBehaviour> onFailure)
	{
		RequestContext context = new RequestContext();
		context.owner = this;
		// Callbacks are shared by all requests; only the latest pair is kept.
		_onSuccess = onSuccess;
		_onFailure = onFailure;
		SetBusy(true);
		SetRequestId(GetRequestId() + 1u);
		context.requestId = GetRequestId();
		MachineServiceRequest request = _requestFactory.Create<MachineServiceRequest, MachineRequestData>(data);
		request.SetAnswer(new ServiceAnswer<EntryCollection>(context.HandleSuccess, context.HandleFailure));
		request.Execute();
	}

	public void Cancel()
	{
		SetBusy(false);
		// Request sets id 1 and Cancel sets 2, so the answer carrying 1 is ignored and the gate
		// stays not busy.
		SetRequestId(GetRequestId() + 1u);
	}

	private void OnRequestSucceeded(EntryCollection result, uint requestId)
	{
		if (requestId != GetRequestId())
		{
			return;
		}
		SetBusy(false);
		_onSuccess(result);
	}

	private void OnRequestFailed(ServiceBehaviour behaviour, uint requestId)
	{
		if (requestId != GetRequestId())
		{
			return;
		}
		SetBusy(false);
		_onFailure(behaviour);
	}

	private sealed class RequestContext
	{
		internal uint requestId;

		internal ServiceRequestGate owner;

		internal void HandleSuccess(EntryCollection result)
		{
			owner.OnRequestSucceeded(result, requestId);
		}

		internal void HandleFailure(ServiceBehaviour behaviour)
		{
			owner.OnRequestFailed(behaviour, requestId);
		}
	}
}
