/*
 * A chat message that reports it can neither start nor stop, and that prints as a localized
 * prefix, one space and then its label.
 */
using System.Text;

internal sealed class LocalizedLabel : ChatMessage2
{
    public LocalizedLabel(string message) : base(message)
    {
    }

    public override bool CanStart()
    {
        return false;
    }

    public override bool CanStop()
    {
        return false;
    }

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700164096)));
        builder.Append(' ');
        builder.Append(GetLabel());
        return builder.ToString();
    }
}
