// Stand-in for the EasyAntiCheat client SDK: progress of loading the runtime (never raised: the
// stand-in loads at once).
using System;

namespace EasyAntiCheat.Client
{
    public class LoadProgressEventArgs : EventArgs
    {
    }
}
