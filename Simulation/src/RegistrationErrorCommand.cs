using UnityEngine;
/// <summary>
/// Shows one registration error dialog at a time; dismissing it retries registration.
/// </summary>
internal sealed class RegistrationErrorCommand : Svelto.Command.ICommand
{
    private bool isShowing;

    private GenericErrorData errorData;

    private GuiScreenManager shortcutService;

    private Svelto.Factories.IGameObjectFactory dialogueFactory;

    private GameRegistration registrationService;

    private LobbyFlow registrationStatus;

    public RegistrationErrorCommand()
    {
    }

    [Svelto.IoC.Inject]
    public GuiScreenManager ShortcutService
    {
        private get
        {
            return shortcutService;
        }

        set
        {
            shortcutService = value;
        }
    }

    [Svelto.IoC.Inject]
    public Svelto.Factories.IGameObjectFactory DialogueFactory
    {
        private get
        {
            return dialogueFactory;
        }

        set
        {
            dialogueFactory = value;
        }
    }

    [Svelto.IoC.Inject]
    public GameRegistration RegistrationService
    {
        private get
        {
            return registrationService;
        }

        set
        {
            registrationService = value;
        }
    }

    [Svelto.IoC.Inject]
    public LobbyFlow RegistrationStatus
    {
        private get
        {
            return registrationStatus;
        }

        set
        {
            registrationStatus = value;
        }
    }

    public void Execute()
    {
        // The flag stops a second dialog until the first is dismissed.
        if (!isShowing)
        {
            isShowing = true;
            errorData = new GenericErrorData();
            errorData.header = StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700095288));
            errorData.body = StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700095431));
            errorData.okButtonText = StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700095459));
            GenericErrorDialogue genericErrorDialogue =
                    DialogueFactory.Build(ResourceStrings.Lookup(-700095487)).GetComponent<GenericErrorDialogue>();
            errorData.onOkClicked += () => { OnDismissed(genericErrorDialogue); };
            // Only Escape shortcuts stay active while the dialog is open.
            ShortcutService.SetShortCutMode(ShortCutMode.OnlyEsc);
            genericErrorDialogue.Open(errorData);
        }
    }

    private void OnDismissed(GenericErrorDialogue dialogue)
    {
        // The dialog is closed and destroyed before the retry, and the status is set to sent
        // before retrying.
        isShowing = false;
        dialogue.Close();
        Object.Destroy(dialogue.gameObject);
        RegistrationStatus.SetState(LobbyFlow.QueueState.RegistrationRequestSent);
        RegistrationService.RetryRegistration();
        PlayerPrefs.SetInt(ResourceStrings.Lookup(-700095266), 1);
    }
}
