/*
 * An immutable value holding one player's level, experience, rank, score, flags and ratio. All
 * fields are readonly and set only by the constructor; default(PlayerStats) has zeros and false in
 * every field.
 */
using UnityEngine;

internal struct PlayerStats
{
    public readonly uint Level;
    public readonly uint Experience;
    public readonly uint Rank;
    public readonly uint Score;
    public readonly bool IsActive;
    public readonly bool IsLocked;
    public readonly double Ratio;

    public PlayerStats(uint level, uint experience, uint rank, uint score, bool isActive, bool isLocked, double ratio)
    {
        this.Level = level;
        this.Experience = experience;
        this.Rank = rank;
        this.Score = score;
        this.IsActive = isActive;
        this.IsLocked = isLocked;
        this.Ratio = ratio;
    }
}
