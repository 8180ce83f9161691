/*
 * Holds one level's stat values as a read-only record: clock cycles required, per-weapon damage,
 * electroplate recharge and shield, top speeds for each movement part, leg and aerofoil limits,
 * radar and jammer figures and a respawn cooldown. Every property has a private setter, so values
 * are fixed once either constructor has run. The first constructor takes all twenty-five values by
 * position, and the second copies another instance field by field. Because every member is a uint
 * or float, a copy shares no state with its source.
 */
using Svelto.IoC;

public class OverclockerLevelData
{
    /// <summary>
    /// Kept unsigned, unlike the other stats, so it can never hold a negative value.
    /// </summary>
    public uint clockCyclesRequired      { get; private set; }

    public float laserDamage             { get; private set; }

    public float plasmaDamage            { get; private set; }

    public float railDamage              { get; private set; }

    public float teslaDamage             { get; private set; }

    public float aeroflakDamage          { get; private set; }

    public float rocketDamage            { get; private set; }

    public float nanoDamage              { get; private set; }

    public float electroplateRechargeTime { get; private set; }

    public float electroplateShield       { get; private set; }

    public float wheelTopSpeed            { get; private set; }

    public float caterpillarTrackTopSpeed { get; private set; }

    public float hoverbladeTopSpeed       { get; private set; }

    public float thrusterTopSpeed         { get; private set; }

    public float rotorTopSpeed            { get; private set; }

    public float aerofoilTopSpeed         { get; private set; }

    public float aerofoilMaxCeiling       { get; private set; }

    public float legCarryingMass          { get; private set; }

    public float legJumpHeight            { get; private set; }

    public float mechLegJumpHeight        { get; private set; }

    public float radarRange               { get; private set; }

    public float radarPower               { get; private set; }

    public float jammerPower              { get; private set; }

    public float receiverRange            { get; private set; }

    public float respawnCooldown          { get; private set; }


    /// <summary>
    /// Every argument after the first is a float, so callers must pass them in exactly the declared
    /// order; swapping two stats compiles without complaint and silently mislabels the values.
    /// </summary>
    public OverclockerLevelData(uint _clockCyclesRequired, 
        float _laserDamage, float _plasmaDamage, float _railDamage, float _teslaDamage, 
        float _aeroflakDamage, float _rocketDamage, float _nanoDamage, 
        float _electroplateRechargeTime, float _electroplateShield,
        float _wheelTopSpeed, float _caterpillarTrackTopSpeed, float _hoverbladeTopSpeed, float _thrusterTopSpeed, float _rotorTopSpeed, float _aerofoilTopSpeed, float _aerofoilMaxCeiling, 
        float _legCarryingMass, float _legJumpHeight, float _mechLegJumpHeight,
        float _radarRange, float _radarPower, float _jammerPower, float _receiverRange,
        float _respawnCooldown)
    {
        clockCyclesRequired         = _clockCyclesRequired;

        laserDamage                 = _laserDamage;
        plasmaDamage                = _plasmaDamage;
        railDamage                  = _railDamage;
        teslaDamage                 = _teslaDamage;
        aeroflakDamage              = _aeroflakDamage;
        rocketDamage                = _rocketDamage;
        nanoDamage                  = _nanoDamage;

        electroplateRechargeTime    = _electroplateRechargeTime;
        electroplateShield          = _electroplateShield;

        // The seven movement values sit between the electroplate pair and the leg values, in the
        // order wheel, caterpillar track, hoverblade, thruster, rotor, aerofoil speed, aerofoil
        // ceiling.
        wheelTopSpeed               = _wheelTopSpeed;
        caterpillarTrackTopSpeed    = _caterpillarTrackTopSpeed;
        hoverbladeTopSpeed          = _hoverbladeTopSpeed;
        thrusterTopSpeed            = _thrusterTopSpeed;
        rotorTopSpeed               = _rotorTopSpeed;
        aerofoilTopSpeed            = _aerofoilTopSpeed;
        aerofoilMaxCeiling          = _aerofoilMaxCeiling;

        legCarryingMass             = _legCarryingMass;
        legJumpHeight               = _legJumpHeight;
        mechLegJumpHeight           = _mechLegJumpHeight;

        // The four radar-related values close the list just before respawnCooldown.
        radarRange                  = _radarRange;
        radarPower                  = _radarPower;
        jammerPower                 = _jammerPower;
        receiverRange               = _receiverRange;

        // respawnCooldown is the last argument, so a call that omits a trailing value fails to
        // compile rather than shifting the others.
        respawnCooldown             = _respawnCooldown;
    }

    /// <summary>
    /// Passing null throws a NullReferenceException on the first read; every property must be
    /// listed here as well, or a newly added one is left at zero in copies.
    /// </summary>
    public OverclockerLevelData(OverclockerLevelData copy)
    {
        clockCyclesRequired         = copy.clockCyclesRequired;

        laserDamage                 = copy.laserDamage;
        plasmaDamage                = copy.plasmaDamage;
        railDamage                  = copy.railDamage;
        teslaDamage                 = copy.teslaDamage;
        aeroflakDamage              = copy.aeroflakDamage;
        rocketDamage                = copy.rocketDamage;
        nanoDamage                  = copy.nanoDamage;

        electroplateRechargeTime    = copy.electroplateRechargeTime;
        electroplateShield          = copy.electroplateShield;

        wheelTopSpeed               = copy.wheelTopSpeed;
        caterpillarTrackTopSpeed    = copy.caterpillarTrackTopSpeed;
        hoverbladeTopSpeed          = copy.hoverbladeTopSpeed;
        thrusterTopSpeed            = copy.thrusterTopSpeed;
        rotorTopSpeed               = copy.rotorTopSpeed;
        aerofoilTopSpeed            = copy.aerofoilTopSpeed;
        aerofoilMaxCeiling          = copy.aerofoilMaxCeiling;

        legCarryingMass             = copy.legCarryingMass;
        legJumpHeight               = copy.legJumpHeight;
        mechLegJumpHeight           = copy.mechLegJumpHeight;

        radarRange                  = copy.radarRange;
        radarPower                  = copy.radarPower;
        jammerPower                 = copy.jammerPower;
        receiverRange               = copy.receiverRange;

        respawnCooldown             = copy.respawnCooldown;
    }
}
