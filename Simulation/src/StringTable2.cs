/*
 * A single shared, initially empty string-to-string dictionary held in a static field.
 */
using System.Collections.Generic;

static class StringTable2
{
    public static readonly Dictionary<string, string> Entries = new Dictionary<string, string>();
}
