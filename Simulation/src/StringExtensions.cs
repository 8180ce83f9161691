static class StringExtensions
{
    /// <summary>
    /// True for null, empty, or whitespace-only strings.
    /// </summary>
    public static bool IsBlank(this string value)
    {
        if (value == null) return true;

        for (int i = 0; i < value.Length; i++)
        {
            if (char.IsWhiteSpace(value[i]) == false)
            {
                return false;
            }
        }

        return true;
    }
}
