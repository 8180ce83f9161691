/*
 * Mothership view that can be asked for its readiness, its ScreenResult state and whether it is
 * docked, with setters for docking and for the prop activator.
 */
using System;
using UnityEngine;

internal interface IMothershipView
{
    global::System.Boolean IsReady();

    ScreenResult GetMothershipState();

    global::System.Boolean IsDocked();

    void SetDocked(bool p0);

    void SetPropActivator(global::Mothership.MothershipPropActivator p0);
}
