/// <summary>
/// The outcome of a client update the server is told about.
/// </summary>
internal sealed class OptionsData
{
    public OptionsData(bool wasUpdated, bool successfully, bool isLocal)
    {
        this.wasUpdated = wasUpdated;
        this.successfully = successfully;
        this.isLocal = isLocal;
    }

    public bool wasUpdated;

    public bool successfully;

    public bool isLocal;
}
