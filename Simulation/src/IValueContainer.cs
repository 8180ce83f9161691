/// <summary>
/// Hands out an IReleasableValue through GetBay.
/// </summary>
internal interface IValueContainer
{
    IReleasableValue GetBay();
}
