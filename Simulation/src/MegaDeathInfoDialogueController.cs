/*
 * Loads a death report from a service once the framework is initialized and shows an info dialogue
 * when the report holds a positive value. The view registers itself through SetView. LoadResources
 * sends a DeathInfoRequest whose answer stores the report, and either outcome sets isLoaded.
 * ShowNotificationDialogue then checks the stored report, refreshes the wallet and opens the view,
 * and Close hides it again.
 */
using Svelto.Context;
using Svelto.ServiceLayer;
using Svelto.IoC;
using Mothership;

public sealed class MegaDeathInfoDialogueController : IWaitForFrameworkInitialization
{
    MegadeathInfoDialogue _megadeathInfoDialogue;
    IntBox _report;
    IServiceRequestFactory _serviceRequestFactory;
    Mothership.IWallet _wallet;
    bool _isLoaded;
    bool _isOpen;


    public MegaDeathInfoDialogueController()
    {
        _isLoaded = false;
        _isOpen = false;
    }

    /// <summary>
    /// Loading starts here rather than in the constructor, so the request is only created once the
    /// framework reports it is initialized.
    /// </summary>
    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        LoadResources();
    }

    [Inject]
    internal IServiceRequestFactory ServiceRequestFactory
    {
        private get { return _serviceRequestFactory; }
        set { _serviceRequestFactory = value; }
    }

    [Inject]
    internal Mothership.IWallet Wallet
    {
        private get { return _wallet; }
        set { _wallet = value; }
    }
    
    public bool isLoaded
    {
        get { return _isLoaded; }
        private set { _isLoaded = value; }
    }

    public bool isOpen
    {
        get { return _isOpen; }
        private set { _isOpen = value; }
    }

    public void SetView(MegadeathInfoDialogue view)
    {
        _megadeathInfoDialogue = view;
    }


    private void LoadResources()
    {
        var loadResourcesRequest = ServiceRequestFactory.Create<DeathInfoRequest>();

        // Success goes to determineOption and failure to HandleError. Both set isLoaded, so
        // isLoaded means the load has finished, not that it succeeded.
        loadResourcesRequest.SetAnswer(new ServiceAnswer<IntBox>(determineOption, HandleError));

        loadResourcesRequest.Execute();
    }

    private void determineOption(IntBox megadeathReport)
    {
        isLoaded = true;
        _report = megadeathReport;

    }

    /// <summary>
    /// Shows the notification dialogue if there is anything to report
    /// </summary>
    public bool ShowNotificationDialogue()
    {
        // Reads the report stored by a successful load. A value of 0 or less leaves the dialogue
        // closed and returns false. For example, a value of 3 refreshes the wallet balance, opens
        // the view and returns true.
        if (_report.GetValue() > 0)
        {
            Wallet.RefreshBalance();
            Open();

            return true;
        }
        

        return false;
    }
    
    /// <summary>
    /// A failed request still marks loading as finished but leaves _report as it was.
    /// </summary>
    private void HandleError(ServiceBehaviour notification)
    {
        isLoaded = true;
    }

    /// <summary>
    /// Requires SetView to have been called. Fills the three labels from the string table, with the
    /// title prefixed by #, and then shows the graphic holder. isOpen is set before the labels are
    /// filled.
    /// </summary>
    public void Open()
    {
        isOpen = true;

        _megadeathInfoDialogue.title.text = "#" + StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700068271));
        _megadeathInfoDialogue.bodyText.text = StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700067915));
        _megadeathInfoDialogue.okButtonText.text = StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700095459));
        _megadeathInfoDialogue.graphicHolder.SetActive(true);
    }

    public void Close()
    {
        _megadeathInfoDialogue.graphicHolder.SetActive(false);
        isOpen = false;
    }
}
