/*
 * Shows a generic error dialogue for an error kind and reports the error. The command needs its
 * data through Inject and a factory through WithGameObjectFactory before Execute. Execute resumes
 * the camera service and fills the header and body from the string table, using the kind's name
 * plus two key suffixes. It then builds and opens the dialogue with keyboard shortcuts blocked,
 * and sends a validation request whose answer logs the registry's error keys remotely. Clicking OK
 * closes and destroys the dialogue and runs a confirm command.
 */
using Svelto.Command;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.ServiceLayer;
using System;
using System.Collections.Generic;

sealed class ShowErrorDialogueCommand : IInjectableCommand<object>
{
    /// <summary>
    /// Makes OnOKButtonClicked build and run ConfirmCommand only on the first click for this
    /// command instance.
    /// </summary>
    bool hasAlreadyDone;
    private IGameObjectFactory _gameObjectFactory;

    EnumValueSerializer _genericErrorCommandData;
    GenericErrorData _genericErrorData;

    GenericErrorDialogueController _genericErrorDialogueController;

    [Inject]
    internal GuiScreenManager InputState { private get; set; }

    [Inject]
    internal CommandFactory2 Container { private get; set; }

    [Inject]
    internal WeaponAimReporter CameraService { private get; set; }

    [Inject]
    public LocalServiceFactory ServiceRequests { private get; set; }

    public ShowErrorDialogueCommand()
    {
        _genericErrorData = new GenericErrorData();
        _genericErrorData.okButtonText = StringTableBase<StringTable>.Instance
            .GetString(StringTableBase<StringTable>.STEELOKBUTTON);
        // Subscribed before any Execute, so on a click this handler runs ahead of the close
        // handler that Execute adds.
        _genericErrorData.onOkClicked += OnOKButtonClicked;
    }

    public ICommand Inject(object genericErrorCommandData)
    {
        // A value that is not an EnumValueSerializer is stored as null, and Execute then fails
        // when it reads Kind.
        _genericErrorCommandData = genericErrorCommandData as EnumValueSerializer;
        return this;
    }

    public void Execute()
    {
        CameraService.Resume();
        
        Utility.Console.Log("Generic Error Dialogue Draw: " + StringTableBase<StringTable>.Instance.GetString(_genericErrorCommandData.Kind.ToString() + LookupKeys.Key1));
        _genericErrorData.header = StringTableBase<StringTable>.Instance
            .GetString(_genericErrorCommandData.Kind.ToString() + LookupKeys.Key1);
        _genericErrorData.body = StringTableBase<StringTable>.Instance
            .GetString(_genericErrorCommandData.Kind.ToString() + LookupKeys.Key2);

        GenericErrorDialogue genericErrorDialgoueReference = _gameObjectFactory.Build("GenericErrorDialogue")
            .GetComponent<GenericErrorDialogue>();

        // Each Execute adds another handler to the same data object, so handlers from earlier
        // calls stay attached.
        _genericErrorData.onOkClicked += () =>
        {
            genericErrorDialgoueReference.Close();
            InputState.SetScreenState(GuiScreens.None, GuiInputType.Toggle);
            UnityEngine.Object.Destroy(genericErrorDialgoueReference.gameObject);
        };

        InputState.SetShortCutMode(ShortCutMode.NoKeyboardInputAllowed);
        genericErrorDialgoueReference.Open(_genericErrorData);
        SendErrorCodesToServer();
    }

    public ShowErrorDialogueCommand WithGameObjectFactory(IGameObjectFactory gameObjectFactory)
    {
        _gameObjectFactory = gameObjectFactory;
        return this;
    }

    private void SendErrorCodesToServer()
    {
        IServiceRequestFactory serviceRequestFactory = ServiceRequests;
        ValidationRequest request = serviceRequestFactory.Create<ValidationRequest>();
        request.SetAnswer(new ServiceAnswer<string>(data =>
        {
            // Any exception while building or sending the log is caught below and reported through
            // RemoteLogger.LogException, so it does not leave the answer callback.
            try
            {
                Dictionary<string, string> extendedCode = new Dictionary<string, string>();
                Dictionary<string, AssetHandle> errorLog = MachineRegistry.GetByName();

                if (errorLog != null)
                {
                    // Starts at -1 so the pre-increment numbers keys from 0: keys A and B become
                    // errorCode0 and errorCode1.
                    int count = -1;
                    foreach (string errorMessage in errorLog.Keys)
                    {
                        extendedCode.Add("errorCode" + (++count), errorMessage);
                    }
                }

                RemoteLogger.LogErrorWithDefaults("Generic Error Dialogue Draw: " + _genericErrorCommandData.Kind.ToString(), null, null, extendedCode);
            }
            catch (Exception exception)
            {
                RemoteLogger.LogException(exception);
            }
        })).Execute();
    }

    private void OnOKButtonClicked()
    {
        if (hasAlreadyDone == false)
        {
            Container.Build<ConfirmCommand>().Inject(true).Execute();
            hasAlreadyDone = true;
        }
    }
}
