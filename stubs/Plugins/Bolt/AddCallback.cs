// Stand-in for Bolt: hands Bolt something to call once its shutdown is done.
using System;

namespace Bolt
{
    public delegate void AddCallback(Action callback);
}
