// Stand-in for the GameAnalytics Unity SDK: the event categories.
public sealed class GA_API
{
    public readonly GA_Design Design = new GA_Design();

    public readonly GA_Business Business = new GA_Business();

    public readonly GA_Error Error = new GA_Error();

    public readonly GA_GenericInfo GenericInfo = new GA_GenericInfo();
}
