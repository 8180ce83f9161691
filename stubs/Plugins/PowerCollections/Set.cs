// Stand-in for Wintellect PowerCollections' Set: an unordered set (here a plain HashSet).
using System.Collections.Generic;

namespace Wintellect.PowerCollections
{
    public class Set<T> : HashSet<T>
    {
    }
}
