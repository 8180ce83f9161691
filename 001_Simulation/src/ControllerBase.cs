using System;
using UnityEngine;

/// <summary>
/// Carries the same members as IMothershipView (readiness, ScreenResult state, docking and the prop
/// activator) and adds Activate, Deactivate, and the adding and removing of listeners that take two
/// Vector3 values.
/// </summary>
internal interface ControllerBase
{
    global::System.Boolean IsReady();

    ScreenResult GetMothershipState();

    global::System.Boolean IsDocked();

    void SetDocked(bool p0);

    void SetPropActivator(global::Mothership.MothershipPropActivator p0);

    void Activate();

    void Deactivate();

    void AddPositionListener(global::System.Action<UnityEngine.Vector3, UnityEngine.Vector3> p0);

    void RemovePositionListener(global::System.Action<UnityEngine.Vector3, UnityEngine.Vector3> p0);
}
