/*
 * Readiness flag plus per-id item counts, starting not ready with an empty dictionary.
 */
using System.Collections.Generic;

internal sealed class ProgressState
{
  public bool IsReady;

  public Dictionary<uint, uint> ItemCounts;

  public ProgressState ()
  {
    this.IsReady = false;
    this.ItemCounts = new Dictionary<uint, uint>();
  }
}
