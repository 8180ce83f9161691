/*
 * Shows a generic server-error dialog built by the injected factory, unless the game has already
 * ended. The constructor fills the dialog text from the string table and hooks
 * OnErrorBoxOkClicked. InjectFactory must be called before Execute, because Execute uses _factory
 * directly. Each Execute adds a handler to onOkClicked that closes the dialog, resets the screen
 * state and destroys its object. Keyboard shortcuts are blocked while the dialog is open.
 */
using Mothership;
using Svelto.Command;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class ShowGenericErrorCommand : ICommand
{

    IGameObjectFactory _factory;
    GenericErrorData _errorData;
    bool _hasHiddenUI;

    [Inject]
    public WorldSwitcher UserSession { private get; set; }

    [Inject]
    public GuiScreenManager GuiController { private get; set; }

    [Inject]
    public CommandFactory2 Container { private get; set; }

    [Inject]
    public GameEndState NetworkState { private get; set; }

    public ShowGenericErrorCommand()
    {
        _errorData = new GenericErrorData();
        _errorData.header = StringTableBase<StringTable>.Instance.GetString("error_box_header");
        _errorData.body = StringTableBase<StringTable>.Instance.GetString("error_box_server_error");
        _errorData.okButtonText = StringTableBase<StringTable>.Instance.GetString("dialog_ok");
        _errorData.onOkClicked += OnErrorBoxOkClicked;
    }

    public void Execute()
    {
        // When the game has ended, the command returns before logging or building anything.
        if (NetworkState.GetHasEnded() == true)
            return;

        RemoteLogger.LogErrorWithDefaults("did not implement Get Hero Upgrade", "fast.get_hero_upgrade_stats.unhandled", null, null);

        GenericErrorDialogue cmp = _factory.Build("GenericErrorDialogue").GetComponent<GenericErrorDialogue>();

        // This handler captures this call's dialog instance, so pressing OK tears down that
        // specific dialog after the constructor's handler has run.
        _errorData.onOkClicked += () =>
        {
            cmp.Close();
            GuiController.SetScreenState(GuiScreens.None, GuiInputType.Toggle);
            UnityEngine.Object.Destroy(cmp.gameObject);
        };

        GuiController.SetShortCutMode(ShortCutMode.NoKeyboardInputAllowed);
        cmp.Open(_errorData);
    }
    public ICommand InjectFactory(IGameObjectFactory factory)
    {
        _factory = factory;
        return this;
    }
    /// <summary>
    /// The _hasHiddenUI flag makes ConfirmCommand run at most once per command instance, however
    /// many times OK is pressed.
    /// </summary>
    void OnErrorBoxOkClicked()
    {
        if (_hasHiddenUI == false)
        {
            ConfirmCommand cmd = Container.Build<ConfirmCommand>();
            cmd.Execute();
            _hasHiddenUI = true;
        }
    }
}
