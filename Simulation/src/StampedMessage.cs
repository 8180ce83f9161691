/*
 * Immutable record of a message's kind, text and time. The two-argument constructor stamps the
 * local current time, and a null text becomes an empty string.
 */
using System;

internal struct StampedMessage
{
    public readonly MessageKind Source;
    public readonly string Text;
    public readonly DateTimeOffset Timestamp;

    public StampedMessage(MessageKind source, string command): this(source, command, DateTimeOffset.Now)
    {
    }
	
	public StampedMessage(MessageKind source, string command, DateTimeOffset timestamp)
    {
        this.Source = source;
        this.Text = command ?? string.Empty;
        this.Timestamp = timestamp;
    }
}
