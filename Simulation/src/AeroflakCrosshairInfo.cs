/*
 * A serializable set of crosshair GameObjects and one offset value. It holds no logic.
 */
using UnityEngine;

[System.Serializable]
public class AeroflakCrosshairInfo
{
    public GameObject CrosshairParent;

    public GameObject Default;

    public GameObject Damage;

    public GameObject ShieldHit;

    public GameObject NoFire;

    public GameObject MoveablePart;

    /// <summary>
    /// Defaults to 30 unless set otherwise in the inspector.
    /// </summary>
    public float OffsetAtMinAccuracy = 30.0f;
}
