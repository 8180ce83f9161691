/*
 * Plain serializable holder of the nano beam crosshair's object references; it has no behaviour of
 * its own.
 */
#region

using UnityEngine;

#endregion

[System.Serializable]
public sealed class NanoBeamCrosshairInfo
{
	public GameObject CrosshairParent;
	public GameObject Default;
	public GameObject Damage;
	public GameObject ShieldHit;
	public GameObject NoFire;
	public GameObject MoveablePart;
	public GameObject RangeIndicator;
}
