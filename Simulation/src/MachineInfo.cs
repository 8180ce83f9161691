using System;
using UnityEngine;

/// <summary>
/// Size and centre of a built machine, with the transforms placed at its centre and at its camera
/// pivot.
/// </summary>
[Serializable]
internal sealed class MachineInfo
{
    public Vector3 MachineSize;
    public Vector3 MachineCenter;
    public Transform centerTransform;
    public Transform cameraPivotTransform;
}
