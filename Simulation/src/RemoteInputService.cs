using System.Collections.Generic;

/// <summary>
/// Keeps the input wrappers of the remote players' machines by player id, so the inputs the
/// server relays for a player reach every one of that player's machines.
/// </summary>
internal sealed class RemoteInputService
{
    readonly Dictionary<int, List<MachineInputWrapperRemoteClient>> _wrappers = new Dictionary<int, List<MachineInputWrapperRemoteClient>>();

    public void AddInputWrapper(int playerId, MachineInputWrapperRemoteClient wrapper)
    {
        List<MachineInputWrapperRemoteClient> wrappers;
        if (!_wrappers.TryGetValue(playerId, out wrappers))
        {
            wrappers = new List<MachineInputWrapperRemoteClient>();
            _wrappers[playerId] = wrappers;
        }
        wrappers.Add(wrapper);
    }
}
