using System.Text;

/// <summary>
/// A notification line showing a daily quest label. It is never hidden or disabled.
/// </summary>
internal sealed class LocalizedTextItem : ChatMessage2
{
  private string label;

  public LocalizedTextItem(string a, string b)
    : base(b)
  {
    this.label = a;
  }

  public override bool CanStart()
  {
    return false;
  }

  public override bool CanStop()
  {
    return false;
  }

  public string Label()
  {
    return this.label;
  }

  public override string ToString()
  {
    // The output is the colour tag, then the localized prefix and label, then "[-]" closes the
    // colour. The expiry time follows in its own "[-]"-closed span.
    StringBuilder stringBuilder = new StringBuilder();
    stringBuilder.Append(ChatMessage2.NotificationTypeColors[ChatMessage2.NotificationType.Info]);
    stringBuilder.AppendFormat("{0}: {1}", (object) StringTableBase<StringTable>.Instance.GetString("STR_DAILYQUEST_SINGULAR"), (object) this.Label());
    stringBuilder.Append("[-] ");
    stringBuilder.Append(this.GetExpirationTime());
    stringBuilder.Append(" [-]");
    return stringBuilder.ToString();
  }
}
