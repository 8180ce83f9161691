/// <summary>
/// Currency kinds SC, HC and SellSC; SC is zero, so it is the default.
/// </summary>
public enum CurrencyType
{
	SC,
	HC,
	SellSC
}
