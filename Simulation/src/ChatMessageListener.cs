#pragma warning disable 109
using System;
using System.Collections.Generic;
using UnityEngine;
using ExitGames.Client.Photon;
using ChatServiceLayer.Photon;
		 
/// <summary>
/// Handles event code 1 and completes with the room name taken from parameter key 2.
/// </summary>
internal sealed class ChatMessageListener : global::CallbackTask<System.String>
{
	public ChatMessageListener()
	{
	}

    public override global::System.Int32 GetEventCode()
    {
        return 1;
    }

    protected override void ParseMessage( EventData eventData )
    {
		String roomName = (String)((Dictionary<byte, object>)eventData.Parameters)[(byte)2];
        NotifyCompletion(roomName);
    }
}
