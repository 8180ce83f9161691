using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using Mothership;
using UnityEngine;

internal sealed class SaveRobotArgs
{
    public MachineModel Machine;

    public WeaponOrder Order;

    public SaveRobotArgs(MachineModel a, WeaponOrder b)
    {
        // Stores a MachineModel built from a rather than a itself; Order keeps the given
        // reference.
        Machine = new MachineModel(a);
        Order = b;
    }
}
