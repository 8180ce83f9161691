/// <summary>
/// Holds a single shield value.
/// </summary>
internal sealed class ShieldData
{
    public float shieldValue;
}
