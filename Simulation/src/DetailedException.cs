/*
 * Exception whose displayed text puts a looked-up header line, then a blank line, before the stack
 * trace.
 */
using System;

internal sealed class DetailedException : System.Exception {
    public DetailedException(string message, System.Exception innerException) : base(message, innerException) {
    }

    public override string StackTrace {
        get {
            return ResourceStrings.Lookup(-700109270) + Environment.NewLine + Environment.NewLine + base.StackTrace;
        }
    }

    public override string ToString() {
        // Reads the overridden StackTrace, so the header line also appears in the printed text.
        return string.Concat(this.Message, Environment.NewLine, Environment.NewLine, this.StackTrace);
    }
}
