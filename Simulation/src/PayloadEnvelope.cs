using System;
using System.Text;

sealed class PayloadEnvelope
{
    private bool active;
    private string text;
    private FriendInviteStatus sender;

    public PayloadEnvelope()
    {
        text = string.Empty;
    }

    public PayloadEnvelope(string text, FriendInviteStatus sender)
    {
        this.text = text;
        this.sender = sender;
    }

    /// <summary>
    /// Byte layout: byte 0 is the sender status, byte 1 is the active flag, and the rest is UTF-8
    /// text. Input shorter than 2 bytes throws.
    /// </summary>
    public static object Deserialize(byte[] data)
    {
        FriendInviteStatus sender = (FriendInviteStatus)data[0];
        bool isActive = Convert.ToBoolean(data[1]);
        int textLength = data.Length - 2;
        byte[] textBytes = new byte[textLength];
        Array.Copy(data, 2, textBytes, 0, textLength);
        string text = Encoding.UTF8.GetString(textBytes);
        var envelope = new PayloadEnvelope(text, sender);
        envelope.SetActive(isActive);
        return envelope;
    }

    /// <summary>
    /// Writes the layout Deserialize reads.
    /// </summary>
    public static byte[] Serialize(object customObject)
    {
        PayloadEnvelope envelope = (PayloadEnvelope)customObject;
        byte[] textBytes = Encoding.UTF8.GetBytes(envelope.text);
        byte[] data = new byte[textBytes.Length + 2];
        data[0] = (byte)envelope.sender;
        data[1] = Convert.ToByte(envelope.active);
        Array.Copy(textBytes, 0, data, 2, textBytes.Length);
        return data;
    }

    public string GetText()
    {
        return text;
    }

    public bool IsActive()
    {
        return active;
    }

    public FriendInviteStatus GetSender()
    {
        return sender;
    }

    public override string ToString()
    {
        return text + ResourceStrings.Lookup(-700111471) + sender;
    }

    public void SetActive(bool isActive)
    {
        active = isActive;
    }

    public void SetSender(FriendInviteStatus newSender)
    {
        sender = newSender;
    }
}
