// Stand-in for Wintellect PowerCollections' BigList: an indexed list (here a plain List).
using System.Collections.Generic;

namespace Wintellect.PowerCollections
{
    public class BigList<T> : List<T>
    {
    }
}
