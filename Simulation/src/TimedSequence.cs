/*
 * Immutable pairing of a duration with a sequence id; the setters are private and only the
 * constructor uses them.
 */
using System;

internal sealed class TimedSequence
{
  private TimeSpan duration;

  private uint sequenceId;

  public TimedSequence (TimeSpan duration, uint sequenceId)
  {
    this.SetDuration(duration);
    this.SetSequenceId(sequenceId);
  }

  public TimeSpan GetDuration ()
  {
    return this.duration;
  }

  private void SetDuration (TimeSpan value)
  {
    this.duration = value;
  }

  public uint GetSequenceId ()
  {
    return this.sequenceId;
  }

  private void SetSequenceId (uint value)
  {
    this.sequenceId = value;
  }
}
