/*
 * Holds one public list of versioned names and has no logic of its own.
 */
using System.Collections.Generic;

internal sealed class ComponentListHolder
{
    public List<VersionedName> componentList;
}
