using System;

internal sealed class PayloadException : Exception
{
    public PayloadException(string msg) : base(ResourceStrings.Lookup(-700164293) + msg) { }
}
