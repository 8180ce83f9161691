using System.Text;

/// <summary>
/// Joins strings through one shared builder, without the intermediate strings of repeated +.
/// The builder is locked while it is in use, so loggers on other threads may call it.
/// </summary>
internal static class FastConcatUtility
{
    static readonly StringBuilder _builder = new StringBuilder(256);

    public static string FastConcat(params string[] parts)
    {
        lock (_builder)
        {
            _builder.Length = 0;
            for (int i = 0; i < parts.Length; i++)
            {
                _builder.Append(parts[i]);
            }
            return _builder.ToString();
        }
    }
}
