/// <summary>
/// Carries a cube type, a currency type and a count, with no logic.
/// </summary>
public sealed class AddCartButtonData
{
    public CubeTypeID cubeType;

    public CurrencyType currencyType;

    public int numberToAdd;
}
