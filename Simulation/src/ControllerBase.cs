using System;
using UnityEngine;

/// <summary>
/// The robot shop as the garage sees it: whether it is transitioning, showing and hiding it, its
/// main view, its active state and prop activator, camera control, and listeners that take two
/// Vector3 values.
/// </summary>
internal interface ControllerBase
{
    global::System.Boolean IsTransitioning();

    ScreenResult ShowScreen();

    global::System.Boolean IsMainViewActive();

    void SetRoboshopActive(bool p0);

    void SetPropActivator(global::Mothership.MothershipPropActivator p0);

    void EnableCameraControl();

    global::System.Boolean HideScreen();

    void AddPlacementListener(global::System.Action<UnityEngine.Vector3, UnityEngine.Vector3> p0);

    void RemovePlacementListener(global::System.Action<UnityEngine.Vector3, UnityEngine.Vector3> p0);
}
