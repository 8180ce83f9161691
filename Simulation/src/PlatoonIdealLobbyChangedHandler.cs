/*
 * Handles the platoon ideal-lobby-changed social event. It reads a string from event parameter 14,
 * stores it as the current party's code, and dispatches the result of cloning that party to
 * listeners added through AddHandler.
 */
using System;
using UnityEngine;
using PlayerEvriVex;
using SocialServiceLayer;
using SocialServiceLayer.Photon;
using Svelto.ServiceLayer;
using ExitGames.Client.Photon;

internal sealed class PlatoonIdealLobbyChangedHandler : EventHandlerBase<Party>, IEventHandler<Party>, IEventHandler2, IEventMarker
{
    public PlatoonIdealLobbyChangedHandler()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override SocialEventCode GetEventCode()
    {
        return SocialEventCode.PlatoonIdealLobbyChanged;
    }

    protected override void HandleSocialEvent(EventData eventData)
    {
        // The cast throws if parameter 14 is missing or is not a string.
        string code = (string)eventData.Parameters[14];
        ChatSessionState.CurrentParty.SetCode(code);
        // Listeners get the object returned by Clone rather than the shared CurrentParty instance.
        Dispatch((Party)ChatSessionState.CurrentParty.Clone());
    }

    internal void AddHandler(Action<Party> handler)
    {
        AddListener(handler);
    }
}
