using System.Collections.Generic;
using System.Linq;

internal static class NameValidator
{
    /// <summary>
    /// Rejects names containing comma or slash, names made only of non-breaking spaces, and names
    /// ending in one. Tabs and newlines are removed only after those checks pass, and the cleaned
    /// name is returned through the ref parameter.
    /// </summary>
    public static bool IsValidName(ref string name)
    {
        if (StringUtil.ContainsAny(name, new string[2]
        {
            ",",
            "/"
        }) || (name.StartsWith("\xa0") && Enumerable.Count<char>(Enumerable.Distinct<char>((IEnumerable<char>)name)) == 1) || name.EndsWith("\xa0"))
        {
            return false;
        }
        name = name.Replace("\t", global::System.String.Empty);
        name = name.Replace("\n", global::System.String.Empty);
        return true;
    }
}
