using Mothership;
using Svelto.Observer;

internal sealed class StatusRecord
{
    public string title = null;
    public bool isEnabled = false;
    public bool isHidden = false;
}
