sealed class MessageFactory
{
    /// <summary>
    /// Message layout: the item count first, then each string in order.
    /// </summary>
    public static PlayerEvriVex.Message CreateArrayMessage(string[] data)
    {
        PlayerEvriVex.Message message = PlayerEvriVex.Message.Create(ResourceStrings.Lookup(-700082752));
        message.Add(data.Length);
        for (int i = 0; i < data.Length; i++) message.Add(data[i]);
        return message;
    }
}
