/*
 * Maps integer ids to names in two dictionaries. One holds the currently registered entries and
 * answers lookups, and the other keeps every name ever registered, so GetCachedName still works
 * after Unregister.
 */
using System;
using System.Collections.Generic;

internal sealed class NameIdRegistry
{
    private Dictionary<int, string> stackOfNumbers = new Dictionary<int, string>();
    private Dictionary<int, string> allIds = new Dictionary<int, string>();

    public bool ContainsName(string playerInstanceID)
    {
        // A linear, case-insensitive scan over the current names, so unregistered names are not
        // found.
        using (Dictionary<int, string>.Enumerator enumerator = this.stackOfNumbers.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                KeyValuePair<int, string> current = enumerator.Current;
                if (current.Value.Equals(playerInstanceID, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
        }
        return false;
    }

    public void Register(int id, string name)
    {
        // Add throws for an id that is already registered, before allIds is touched; the indexer
        // overwrites, so re-registering an id after Unregister updates its cached name.
        this.stackOfNumbers.Add(id, name);
        this.allIds[id] = name;
    }

    public void Unregister(int id)
    {
        this.stackOfNumbers.Remove(id);
    }

    public bool TryGetName(int id, out string name)
    {
        return this.stackOfNumbers.TryGetValue(id, out name);
    }

    public string GetName(int id)
    {
        // Throws KeyNotFoundException for an id that is not currently registered.
        return this.stackOfNumbers[id];
    }

    public ICollection<string> GetAllNames()
    {
        return this.stackOfNumbers.Values;
    }

    public string GetCachedName(int id)
    {
        return this.allIds[id];
    }
}
