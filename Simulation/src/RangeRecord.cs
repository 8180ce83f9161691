internal sealed class RangeRecord
{
    private uint _start;
    private uint _end;
    private bool _isActive;
    public RangeRecord ()
    {
    }
    public RangeRecord (uint start, uint end, bool isActive)
    {
        _start = start;
        _end = end;
        _isActive = isActive;
    }
    public uint Start ()
    {
        return _start;
    }
    public uint End ()
    {
        return _end;
    }
    public bool IsActive ()
    {
        return _isActive;
    }
}
