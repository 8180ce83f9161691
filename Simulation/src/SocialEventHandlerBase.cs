/*
 * Base for social event handlers: subclasses give the event code and handle EventData, then call
 * InvokeCallback to notify one listener.
 */
using System;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal abstract class SocialEventHandlerBase : IEventRegistrant, IEventHandler2, IVoidListener
{
  private System.Action onCompleted;

  public abstract SocialEventCode GetEventCode ();

  protected abstract void HandleSocialEvent (EventData eventData);

  public object GetEventCodeObject ()
  {
    return this.GetEventCode();
  }

  [System.Runtime.CompilerServices.SpecialName]
  public override int GetByteCode ()
  {
    // Narrowed to a byte, so only the code's low eight bits reach the result.
    return (byte)this.GetEventCode();
  }

  public void AddCompletedListener (System.Action listener)
  {
    // Replaces any earlier listener; one must be set before InvokeCallback runs.
    this.onCompleted = listener;
  }

  protected void InvokeCallback ()
  {
    this.onCompleted();
  }

  public override void HandleEvent (object eventObject)
  {
    this.HandleSocialEvent(eventObject as EventData);
  }
}
