/*
 * Mutable holder for a ship's speed, turn rate and fire, boost and shield flags. The parameterless
 * constructor leaves the numbers at zero and the flags false.
 */
using UnityEngine;
using Fabric;
using Simulation;
using PlayerEvriVex;

internal sealed class ShipConfigValues
{
    public float speed;
    public float turnRate;
    public bool canFire;
    public bool canBoost;
    public bool canShield;

    public ShipConfigValues(float speedValue, float turnRateValue, bool fire, bool boost, bool shield)
    {
        speed = speedValue;
        turnRate = turnRateValue;
        canFire = fire;
        canBoost = boost;
        canShield = shield;
    }

    public ShipConfigValues()
    {
    }
}
