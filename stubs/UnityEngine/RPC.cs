// Stand-in for the Unity engine: RPC, marks a method callable through a NetworkView.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RPC : Attribute
    {
    }
}
