using System.Collections.Generic;

internal sealed class ItemListHolder
{
    public List<DamageCalculator> Items;
}
