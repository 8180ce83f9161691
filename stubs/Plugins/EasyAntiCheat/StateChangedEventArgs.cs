// Stand-in for the EasyAntiCheat client SDK: a change of the runtime's state.
using System;

namespace EasyAntiCheat.Client
{
    public class StateChangedEventArgs : EventArgs
    {
        public StateChangeType Type { get; internal set; }

        public string Message { get; internal set; }
    }
}
