using Mothership;
using Svelto.ServiceLayer;

internal struct StringListHolder
{
    private string[] values;
    public string[] GetValues() { return values; }
    public void SetValues(string[] newValues) { values = newValues; }
}
