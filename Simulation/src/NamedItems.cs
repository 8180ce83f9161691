/*
 * Pairs a name with a list of PayloadEnvelope items, both fixed at construction.
 */
using System.Collections.Generic;

internal struct NamedItems {
    public readonly IList<PayloadEnvelope> Items;
    public readonly string Name;

    public NamedItems(string name, IList<PayloadEnvelope> items) {
        Name = name;
        Items = items;
    }
}
