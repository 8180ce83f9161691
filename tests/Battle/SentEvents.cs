using System.Collections.Generic;

namespace Tests.Battle
{
    // The battle server's side of the network sender: keeps each event the game sends and its payload.
    sealed class SentEvents : NetworkSender
    {
        public readonly List<NetworkEvents.NetworkEvent> events = new List<NetworkEvents.NetworkEvent>();
        public readonly List<BinaryPayload2> payloads = new List<BinaryPayload2>();
        public void RegisterCommand(NetworkEvents.NetworkEvent p0, global::Svelto.Command.ICommand p1) { }
        public void RegisterCommand<T>(NetworkEvents.NetworkEvent p0, global::Svelto.Command.ICommand p1) where T : BinaryPayload2 { }
        public void SendEvent(NetworkEvents.NetworkEvent p0, BinaryPayload2 p1) { events.Add(p0); payloads.Add(p1); }
        public void SendData<T>(NetworkEvents.NetworkEvent p0, T p1, byte[] p2) { }
    }
}
