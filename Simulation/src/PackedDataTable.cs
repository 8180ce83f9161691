/*
 * Bundles lists of float positions, uint indices, names and uint flags, keeping the list
 * references passed to the constructor.
 */
using System.Collections.Generic;

internal sealed class PackedDataTable {
    public List<float> positions;
    public List<uint> indices;
    public List<string> names;
    public List<uint> flags;

    public PackedDataTable(List<float> positions, List<uint> indices, List<string> names, List<uint> flags) {
        this.positions = positions;
        this.indices = indices;
        this.names = names;
        this.flags = flags;
    }
}
