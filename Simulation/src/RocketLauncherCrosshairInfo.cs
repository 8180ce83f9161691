/*
 * Serializable bundle of crosshair objects assigned in the inspector: a parent, one object per
 * crosshair state, a list of lock objects and two target indicators.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RocketLauncherCrosshairInfo
{
    public GameObject CrosshairParent;
    public GameObject Default;
    public GameObject Damage;
    public GameObject ShieldHit;
    public GameObject NoFire;
    public List<GameObject> Locks;
    public GameObject TargetIndicator;
    public GameObject AcquiringTargetIndicator;
}
