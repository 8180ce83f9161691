// Stand-in for the Unity engine: ExecuteInEditMode (editor only).
using System;

namespace UnityEngine
{
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
