/*
 * Serializable set of crosshair objects: a parent plus default, damage, shield-hit and no-fire
 * variants.
 */
using System;
using UnityEngine;

[Serializable]
public sealed class PlasmaCrosshairInfo
{
	public GameObject CrosshairParent;

	public GameObject Default;

	public GameObject Damage;

	public GameObject ShieldHit;

	public GameObject NoFire;
}
