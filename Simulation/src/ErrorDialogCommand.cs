/*
 * Shows an error dialog after checking whether MachineRegistry.DefaultName answers a ping. Inject
 * stores the error text, and Execute starts a coroutine that waits for the ping or a timeout.
 * ShowErrorDialog then logs the failure remotely, fills the dialog text and opens a dialog built
 * by the injected factory. Inject and SetFactory must run before Execute, because the text
 * substitution and the dialog build read their values. Clicking OK runs a ConfirmCommand at most
 * once per instance, then closes and destroys the dialog.
 */
using System;
using System.Collections;
using Svelto.Command;
using Svelto.Factories;
using Svelto.IoC;
using UnityEngine;
using Svelto.Tasks;

internal sealed class ErrorDialogCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    public ErrorDialogCommand()
    {
        // The dialog data and its OK handler are created once per command. OnOkClicked is
        // therefore subscribed before the closing handler that ShowErrorDialog adds, and it runs
        // first in the multicast order.
        this.errorData = new GenericErrorData();
        this.errorData.okButtonText = StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700095459));
        this.errorData.onOkClicked += this.OnOkClicked;
    }

    [Inject]
    public WorldSwitcher ScreenService
    {
        private get
        {
            return this.screenService;
        }
        set
        {
            this.screenService = value;
        }
    }

    [Inject]
    public GuiScreenManager InputModeService
    {
        private get
        {
            return this.inputModeService;
        }
        set
        {
            this.inputModeService = value;
        }
    }

    [Inject]
    public CommandFactory2 ViewFactory
    {
        private get
        {
            return this.viewFactory;
        }
        set
        {
            this.viewFactory = value;
        }
    }

    public ICommand Inject(object dependency)
    {
        // A dependency that is not a string leaves authError null through the as cast.
        this.authError = (dependency as string);
        return this;
    }

    public void Execute()
    {
        // The ping and the dialog run as a coroutine on the shared task runner, so Execute returns
        // before the dialog opens.
        TaskRunner.Instance.Run(this.WaitForPing(this.pingTimeout), true);
    }

    public ICommand SetFactory(IGameObjectFactory factory)
    {
        this.gameObjectFactory = factory;
        return this;
    }

    private void ShowErrorDialog(bool pingTimedOut)
    {
        // Both branches log the same fields and set the same header; only the log prefix and the
        // body text differ between a timed-out ping and a finished one.
        if (pingTimedOut)
        {
            RemoteLogger.LogErrorWithDefaults(string.Concat(new object[]
            {
                ResourceStrings.Lookup(-700161672),
                MachineRegistry.DefaultName,
                ResourceStrings.Lookup(-700090359),
                MachineRegistry.InvalidId,
                ResourceStrings.Lookup(-700161359),
                this.authError,
                ResourceStrings.Lookup(-700103300)
            }), ResourceStrings.Lookup(-700161364), null, null);
            this.errorData.header = StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700161295));
            this.errorData.body = StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700161301));
        }
        else
        {
            RemoteLogger.LogErrorWithDefaults(string.Concat(new object[]
            {
                ResourceStrings.Lookup(-700161330),
                MachineRegistry.DefaultName,
                ResourceStrings.Lookup(-700090359),
                MachineRegistry.InvalidId,
                ResourceStrings.Lookup(-700161359),
                this.authError,
                ResourceStrings.Lookup(-700103300)
            }), ResourceStrings.Lookup(-700161364), null, null);
            this.errorData.header = StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700161295));
            this.errorData.body = StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700161531));
        }
        // The body is a template: three placeholders are replaced with the host name, the invalid
        // id and the stored error text.
        this.errorData.body = this.errorData.body.Replace(ResourceStrings.Lookup(-700161434), MachineRegistry.DefaultName);
        this.errorData.body = this.errorData.body.Replace(ResourceStrings.Lookup(-700161427), MachineRegistry.InvalidId.ToString());
        this.errorData.body = this.errorData.body.Replace(ResourceStrings.Lookup(-700161442), this.authError);
        // Requires SetFactory to have run first, and the built object must carry a
        // GenericErrorDialogue component.
        GenericErrorDialogue errorDialog = this.gameObjectFactory.Build(ResourceStrings.Lookup(-700111799)).GetComponent<GenericErrorDialogue>();
        // OK first runs the confirm handler added in the constructor, then closes the dialog, sets
        // the screen state to None and destroys the dialog object.
        this.errorData.onOkClicked += delegate
        {
            errorDialog.Close();
            this.InputModeService.SetScreenState(GuiScreens.None, GuiInputType.Toggle);
            UnityEngine.Object.Destroy(errorDialog.gameObject);
        };
        // Keyboard shortcuts are blocked before the dialog opens.
        this.InputModeService.SetShortCutMode(ShortCutMode.NoKeyboardInputAllowed);
        errorDialog.Open(this.errorData);
    }

    private IEnumerator WaitForPing(float timeout)
    {
        // Completion is polled once per frame, and the timeout uses Time.time, so it follows
        // scaled game time. For example, a ping started at 10 with timeout 5 ends the wait on the
        // first frame after 15, with pingTimedOut true.
        Ping ping = new Ping(MachineRegistry.DefaultName);
        float pingStartTime = Time.time;
        bool pingTimedOut = false;
        while (!ping.isDone)
        {
            yield return null;
            // Checked after each yield, so at least one frame passes before either outcome, and a
            // ping still pending past the deadline ends the loop.
            if (Time.time - pingStartTime > timeout)
            {
                pingTimedOut = true;
                break;
            }
        }
        this.ShowErrorDialog(pingTimedOut);
    }

    private void ConfirmOnce()
    {
        // hasConfirmed makes repeated OK clicks build and run ConfirmCommand only once per
        // instance.
        if (!this.hasConfirmed)
        {
            CommandFactory2 factory = this.ViewFactory;
            ConfirmCommand command = factory.Build<ConfirmCommand>();
            command.Execute();
            this.hasConfirmed = true;
        }
    }

    private void OnOkClicked()
    {
        this.ConfirmOnce();
    }

    private string authError;

    private GenericErrorData errorData;

    private IGameObjectFactory gameObjectFactory;

    private bool hasConfirmed;

    private WorldSwitcher screenService;

    private GuiScreenManager inputModeService;

    private CommandFactory2 viewFactory;

    /// <summary>
    /// Seconds to wait for the ping before the timed-out text is used.
    /// </summary>
    private float pingTimeout = 5f;
}
