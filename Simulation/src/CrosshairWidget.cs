/*
 * The HUD's crosshair set-up: how long the hit marker shows, and the nano beam crosshair's
 * pieces (default, damage, shield hit, no fire and the range indicator).
 */
using System;
using UnityEngine;

internal sealed class CrosshairWidget : MonoBehaviour
{
    public float HitDuration;
    public NanoBeamCrosshairPieces NanoBeamCrosshair = new NanoBeamCrosshairPieces();

    [Serializable]
    internal sealed class NanoBeamCrosshairPieces
    {
        public GameObject Default;
        public GameObject Damage;
        public GameObject ShieldHit;
        public GameObject NoFire;
        public GameObject RangeIndicator;
    }
}
