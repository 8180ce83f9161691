/*
 * Sends error reports over the channel, tagged with the source string given at construction.
 */
using System.Collections.Generic;

namespace PlayerEvriVex.Internal
{
    class RemoteErrorLog : ErrorLog
    {
        string source;
        Channel channel;
        public RemoteErrorLog(Channel channel, string source)
        {
			this.channel = channel;
            this.source = source;
        }

        public override void WriteError(string error, string details, string stacktrace, Dictionary<string, string> extraData)
        {
            try
            {
                // Both the channel's error callback and the catch discard failures, so reporting
                // an error never throws back to the caller.
                channel.WriteError(source, error, details, stacktrace, extraData, null, delegate(PlayerIOError err)
                {
                    // Just ignore this error silently
                });
            }
            catch
            {
                // We can't really fail!
            }

        }
    }
}
