/// <summary>
/// Plain state holder for a server request: a label, active and cancelled flags, an array of
/// pending machine slots and two indices, each read and written through a get and set pair with no
/// checks. CreateDataSource returns the default ComponentKind.
/// </summary>
internal sealed class ServerRequestState : DataSourceBase
{
    string _label;
    bool _isActive;
    bool _isCancelled;
    MachineSlot[] _pendingItems;
    /// <summary>
    /// Both indices start at -1, a value no array index can take, until a setter changes them.
    /// </summary>
    int _primaryIndex = -1;
    int _secondaryIndex = -1;

    public ServerRequestState()
    {
    }

    public string GetLabel()
    {
        return _label;
    }

    public void SetLabel(string label)
    {
        _label = label;
    }

    public bool GetIsActive()
    {
        return _isActive;
    }

    public void SetIsActive(bool isActive)
    {
        _isActive = isActive;
    }

    public bool GetIsCancelled()
    {
        return _isCancelled;
    }

    public void SetIsCancelled(bool isCancelled)
    {
        _isCancelled = isCancelled;
    }

    public MachineSlot[] GetPendingItems()
    {
        return _pendingItems;
    }

    public void SetPendingItems(MachineSlot[] pendingItems)
    {
        // Stores the caller's array reference, so later changes to that array show through
        // GetPendingItems.
        _pendingItems = pendingItems;
    }

    public int GetPrimaryIndex()
    {
        return _primaryIndex;
    }

    public void SetPrimaryIndex(int primaryIndex)
    {
        _primaryIndex = primaryIndex;
    }

    public int GetSecondaryIndex()
    {
        return _secondaryIndex;
    }

    public void SetSecondaryIndex(int secondaryIndex)
    {
        _secondaryIndex = secondaryIndex;
    }

    public override ComponentKind CreateDataSource()
    {
        return default(ComponentKind);
    }
}
