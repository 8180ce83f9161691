/*
 * Sends exposure value requests to a service: a one-off request at half the given currency and a
 * reset at zero. Failures go to the standard error window.
 */
using System;
using Mothership;
using Svelto.ServiceLayer;
using Svelto.IoC;

internal sealed class ExposureController
{
	public ExposureController()
	{
	}

	#region Inject stuff

	[Inject]
	internal IServiceRequestFactory ServiceRequestFactory { private get; set; }

	[Inject]
	internal GarageController GarageState { private get; set; }

	#endregion

	/// <summary>
	/// warningDisplayed is never cleared, so only the first call per instance sends; 200 sends 100,
	/// and later calls send nothing. ResetExposure does not re-arm it.
	/// </summary>
	public void ApplyExposureOnce(float maxCurrency)
	{
		if (!warningDisplayed) {
			SendFabArmourCubesRequest(maxCurrency * 0.5f);
			warningDisplayed = true;
		}
	}

	public void ResetExposure()
	{
		SendFabArmourCubesRequest(0f);
	}

	void SendFabArmourCubesRequest(float maxCubeValue)
	{
		ExposureRequest service = ServiceRequestFactory.Create<ExposureRequest, float>(maxCubeValue);
		// The success answer is ignored; only a failure is acted on.
		service.SetAnswer(new ServiceAnswer<bool>(delegate(bool answer) {
		}, new Action<ServiceBehaviour>(HandleAnswer)));
		service.Execute();
	}

	void HandleAnswer(ServiceBehaviour answer)
	{
		ErrorWindow.ShowStandardErrorWindow(answer);
	}

	bool warningDisplayed;
}
