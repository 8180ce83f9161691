/*
 * Holds an id array and a uint-to-uint dictionary, storing both references exactly as passed.
 */
using System.Collections.Generic;

internal sealed class IndexMap {
    public uint[] ids;
    public Dictionary<uint, uint> remap;

    public IndexMap(uint[] ids, Dictionary<uint, uint> remap) {
        this.ids = ids;
        this.remap = remap;
    }
}
