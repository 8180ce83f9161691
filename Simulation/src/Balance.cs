/// <summary>
/// Holds soft and hard currency amounts as unsigned values, so neither can be negative, plus two
/// flags. The two-argument constructor leaves both flags false.
/// </summary>
public struct Balance
{
    public uint softCurrency;
    public uint hardCurrency;
    public bool hidden;
    public bool nonPurchasableWithGC;

    public Balance(uint softCurrency, uint hardCurrency)
    {
        this.softCurrency = softCurrency;
        this.hardCurrency = hardCurrency;
        hidden = false;
        nonPurchasableWithGC = false;
    }

    public Balance(uint softCurrency, uint hardCurrency, bool hidden, bool nonPurchasableWithGC)
    {
        this.softCurrency = softCurrency;
        this.hardCurrency = hardCurrency;
        this.hidden = hidden;
        this.nonPurchasableWithGC = nonPurchasableWithGC;
    }
}
