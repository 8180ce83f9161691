/*
 * Tracks a set of integer ids and a separate set of names, with the names kept as dictionary keys
 * holding false values.
 */
using System;
using UnityEngine;

internal sealed class KeyedRegistry
{
  private System.Collections.Generic.HashSet<int> ids = new System.Collections.Generic.HashSet<int>();

  private System.Collections.Generic.Dictionary<string, bool> names = new System.Collections.Generic.Dictionary<string, bool>();

  public KeyedRegistry ()
  {
  }

  public void Add (int id, string name)
  {
    // Duplicate ids are ignored and duplicate names are overwritten, without error.
    this.ids.Add(id);
    this.names[name] = false;
  }

  public void Remove (int id, string name)
  {
    this.ids.Remove(id);
    this.names.Remove(name);
  }

  public bool Contains (int id)
  {
    return this.ids.Contains(id);
  }

  public System.Collections.Generic.ICollection<int> GetIds ()
  {
    // Returns the live set, so a caller's changes alter the registry.
    return this.ids;
  }

  public System.Collections.Generic.Dictionary<string, bool> GetNames ()
  {
    return this.names;
  }
}
