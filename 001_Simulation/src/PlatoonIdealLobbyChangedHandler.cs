using System;
using UnityEngine;
using PlayerEvriVex;
using SocialServiceLayer;
using SocialServiceLayer.Photon;
using Svelto.ServiceLayer;
using ExitGames.Client.Photon;

/// <summary>
/// Updates the stored party's code and passes a clone on, so handlers cannot change the shared
/// state.
/// </summary>
internal sealed class PlatoonIdealLobbyChangedHandler : EventHandlerBase<Party>, IEventHandler<Party>, IEventHandler2, IEventMarker
{
    public PlatoonIdealLobbyChangedHandler()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override SocialEventCode __n4b4e8bb4e328e97bdbae5537()
    {
        return SocialEventCode.PlatoonIdealLobbyChanged;
    }

    protected override void __n0b1b25ca3090aa04eacaf903(EventData eventData)
    {
        // Parameter 14 must be a string, or the cast throws.
        string code = (string)eventData.Parameters[14];
        ChatSessionState.acny.SetCode(code);
        qms((Party)ChatSessionState.acny.Clone());
    }

    internal void AddHandler(Action<Party> handler)
    {
        qmr(handler);
    }
}
