// Stand-in for the EasyAntiCheat client SDK: the end of loading the runtime.
using System;

namespace EasyAntiCheat.Client
{
    public class LoadCompletedEventArgs : EventArgs
    {
        public LoadResult Status { get; internal set; }

        public string Message { get; internal set; }
    }
}
