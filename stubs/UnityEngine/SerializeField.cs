// Stand-in for the Unity engine: SerializeField, marks a non-public field the engine fills.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
