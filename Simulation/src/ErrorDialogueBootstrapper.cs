/*
 * Shows a blocking data-error dialogue once the framework has started. On initialization it
 * creates a context, binds a handler for IInternetConnectionService messages and sends an
 * ErrorDialogueRequest. Either a bound message or a flagged status result opens the dialogue. The
 * dialogue locks GUI input, its button quits the application, and it sets a static flag that
 * IsErrorShown reports. On destruction the context's bindings are undone and it is released.
 */
using System;

using UnityEngine;

using Svelto.Context;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.ServiceLayer;

using Mothership;

internal sealed class ErrorDialogueBootstrapper : IWaitForFrameworkDestruction, IWaitForFrameworkInitialization
{
	/// <summary>
	/// Static, so it is shared by every instance. The setter below is called only with true here,
	/// so once set the flag stays set.
	/// </summary>
	static bool patternCachedInventoryDataChecked;

	DialogueContext userInterface;

	IGameObjectFactory _gameObjectFactory;

	GuiScreenManager _warningDisplayerUI;

	ContextFactory _contextFactory;

	ServiceRequestProvider _serviceRequestProvider;

	[Inject]
	public IGameObjectFactory DialogueGameObjectFactory
	{
		private get
		{
			return _gameObjectFactory;
		}
		set
		{
			_gameObjectFactory = value;
		}
	}

	[Inject]
	public GuiScreenManager DialogueDisplay
	{
		private get
		{
			return _warningDisplayerUI;
		}
		set
		{
			_warningDisplayerUI = value;
		}
	}

	[Inject]
	public ContextFactory ContextFactory
	{
		private get
		{
			return _contextFactory;
		}
		set
		{
			_contextFactory = value;
		}
	}

	[Inject]
	public ServiceRequestProvider ServiceRequestProvider
	{
		private get
		{
			return _serviceRequestProvider;
		}
		set
		{
			_serviceRequestProvider = value;
		}
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		userInterface.UnbindAll();
		userInterface = null;
	}

	void IWaitForFrameworkInitialization.OnFrameworkInitialized()
	{
		// The context must exist before the binding and the request, since both message paths end
		// in the dialogue it supports.
		userInterface = ContextFactory.Create();
		((FriendEventRegistry)userInterface).Bind<IInternetConnectionService, string>(DataIntegrityAnswer);
		((IServiceRequestFactory)ServiceRequestProvider).Create<ErrorDialogueRequest>().SetAnswer(new ServiceAnswer<StatusResult>(OnStatusReceived, ErrorWindow.ShowStandardErrorWindow)).Execute();
	}

	static void DataIntegrityCheck_isErrorTrapped(bool q)
	{
		patternCachedInventoryDataChecked = q;
	}

	public static bool IsErrorShown()
	{
		return patternCachedInventoryDataChecked;
	}

	void OnStatusReceived(StatusResult result)
	{
		// Only results whose flag is set produce a dialogue; the message text comes from the
		// result itself.
		if (result.GetFlag()) {
			DataIntegrityAnswer(result.GetMessage());
		}
	}

	void DataIntegrityAnswer(string reason)
	{
		DataIntegrityCheck_isErrorTrapped(true);
		TriggerErrorMessage(reason);
	}

	void TriggerErrorMessage(string errorMessage)
	{
		Utility.Console.Log("NOT setting Sorted flag, SERVER DOES NOT AGREE");
		// Title and button text come from the string table, and the body is the received reason.
		// The button's action quits immediately.
		GenericErrorData genericErrorData = new GenericErrorData(StringTableBase<StringTable>.Instance.GetString("dialogue_dataError_title"), errorMessage, StringTableBase<StringTable>.Instance.GetString("dialogue_dataError_button_playOnline"), delegate {
			Utility.Console.Log("Returning To Menus from save failure");
			ApplicationQuitter.QuitNow();
		});
		GenericErrorDialogue component = DialogueGameObjectFactory.Build("GenericErrorDialogue").GetComponent<GenericErrorDialogue>();
		component.Open(genericErrorData);
		// Locks GUI input so that nothing but the dialogue can be used.
		DialogueDisplay.SetInputLocked(true);
	}
}
