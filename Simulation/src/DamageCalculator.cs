/*
 * Derives unsigned damage values from a build cost with multipliers fixed at construction. Each
 * result is computed in floating point and then cut toward zero by its cast to uint. The two
 * final-damage methods reuse the range and scaled computations with a neutral factor of 1 and then
 * apply the stored health fix.
 */
using UnityEngine;

class DamageCalculator {
    private uint cubeId;
    private double machineValueMultiplier;
    private double voxelValueMultiplier;
    private double healthValueMultiplier;
    private double healthFix;
    private uint minPitch;

    public DamageCalculator(uint cubeId, double machineMultiplier, double voxelValue, double healthValue, double healthFix, double buildFix, uint minPitch) {
        this.cubeId = cubeId;
        this.machineValueMultiplier = machineMultiplier;
        this.voxelValueMultiplier = voxelValue;
        this.healthValueMultiplier = healthValue;
        this.healthFix = healthFix;
        this.minPitch = minPitch;
    }

    public uint GetBaseDamage() {
        return this.cubeId;
    }

    public uint ComputeRateDamage(uint buildCost, float healthValue) {
        return (uint)((float)buildCost * healthValue * healthValueMultiplier);
    }

    public uint ComputeRangeDamage(uint buildCost, double healthValue) {
        return (uint)((float)buildCost * this.machineValueMultiplier * healthValue);
    }

    /// <summary>
    /// The result is floored at minPitch: with buildCost 100, voxel multiplier 0.5, healthValue 10
    /// and machinePitch 2 it gives (50 + 10) * 2 = 120, and 150 if minPitch is 150.
    /// </summary>
    public uint ComputeScaledValue(uint buildCost, uint healthValue, double machinePitch) {
        uint calculatePitch = (uint)(((float)buildCost * this.voxelValueMultiplier + healthValue) * machinePitch);
        if(calculatePitch < this.minPitch) {
            calculatePitch = this.minPitch;
        }
        return calculatePitch;
    }

    /// <summary>
    /// Truncation happens twice, first inside ComputeRangeDamage and again after the healthFix
    /// scaling, so a range value of 10.7 is cut to 10 before it is scaled.
    /// </summary>
    public uint ComputeFinalDamage(uint buildCost) {
        return (uint)((float)ComputeRangeDamage(buildCost, 1d) * this.healthFix);
    }

    public uint ComputeFinalDamageWithBonus(uint buildCost, uint healthValue) {
        return (uint)((float)ComputeScaledValue(buildCost, healthValue, 1d) * this.healthFix);
    }
}
