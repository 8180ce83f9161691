#pragma warning disable 109
using System;
using System.Collections.Generic;
using UnityEngine;
using ChatServiceLayer;
using ChatServiceLayer.Photon;
		 
/// <summary>
/// Turns a FriendChatStarted chat event into a single string and passes it to the subscribed
/// listeners.
/// </summary>
internal sealed class FriendChatStartedListener : global::ChatEventHandlerBase<global::System.String>, ServiceMapping
{
    public FriendChatStartedListener()
    {
    }

    public override global::ChatServiceLayer.Photon.ChatEventCode GetChatChatEventCode()
    {
        return global::ChatServiceLayer.Photon.ChatEventCode.FriendChatStarted;
    }

    protected override void Execute( global::ExitGames.Client.Photon.EventData eventData )
    {
        // Parameter key 5 must hold a string; any other type throws an invalid cast before
        // dispatch.
        global::System.String name = (global::System.String)((global::System.Collections.Generic.Dictionary<byte, object>)eventData.Parameters)[(byte)5];
		this.Dispatch( name );
    }

    internal void Subscribe( global::System.Action<global::System.String> listener )
    {
        this.AddListener( listener );
    }
}
