using System;
using UnityEngine;

/// <summary>
/// Camera control with paired getters and setters for the enabled, visible and locked flags, a
/// float speed and a Vector3 position.
/// </summary>
internal interface TeleportCamera
{
    global::System.Boolean IsEnabled();

    void SetEnabled(bool p0);

    global::System.Boolean IsVisible();

    void SetVisible(bool p0);

    global::System.Boolean IsLocked();

    void SetLocked(bool p0);

    float GetSpeed();

    void SetSpeed(float p0);

    UnityEngine.Vector3 GetPosition();

    void SetPosition(UnityEngine.Vector3 p0);
}
