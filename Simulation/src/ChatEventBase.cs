/*
 * Exposes a subclass's chat event code as an object and as a byte, and hands each incoming object,
 * cast to EventData, to the subclass's Execute, which may fire one stored callback.
 */
using System;
using ChatServiceLayer.Photon;
using ExitGames.Client.Photon;

abstract class ChatEventBase : IEventRegistrant, IEventHandler2, IVoidListener
{
    Action _messageReceived;

    protected ChatEventBase()
    {
    }

    public object GetEventCodeValue()
    {
        return GetChatChatEventCode();
    }

    public void AddCompletedListener(Action action)
    {
        // Replaces any earlier callback; InvokeEventReceived calls it with no null check, so one
        // must be set first.
        _messageReceived = action;
    }

    protected void InvokeEventReceived()
    {
        _messageReceived();
    }

    public override void HandleEvent(object obj)
    {
        Execute(obj as EventData);
    }

    public override int GetByteCode()
    {
        return (byte) GetChatChatEventCode();
    }

    public abstract ChatServiceLayer.Photon.ChatEventCode GetChatChatEventCode();

    protected abstract void Execute(EventData eventData);
}
