/// <summary>
/// The code a request's error behaviour is made with, for requests that carry a text.
/// </summary>
internal static class DataFormat
{
    public const int STRING = 0;
}
