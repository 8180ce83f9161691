/*
 * Plain data holder pairing a list of garage slots with a garage version number.
 */
using ExitGames.Client.Photon;
using PlayerEvriVex;
using Svelto.ServiceLayer;
using UnityEngine;

internal sealed class GarageSlotSet {
    public System.Collections.Generic.List<GarageSlotDependency> GarageSlots;
    public uint GarageVersion;
}
