/// <summary>
/// A player's buff multipliers: cube health, damage, healing and shields.
/// </summary>
internal sealed class PlayerBuffsData
{
    public float cubeHealthBuff;
    public float damageBuff;
    public float healingBuff;
    public float shieldsBuff;
}
