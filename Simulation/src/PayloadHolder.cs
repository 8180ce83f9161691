internal sealed class PayloadHolder
{
    private string[] _values;
    public PayloadHolder (string[] values)
    {
        SetValues(values);
    }
    public string[] GetValues ()
    {
        return _values;
    }
    private void SetValues (string[] values)
    {
        _values = values;
    }
}
