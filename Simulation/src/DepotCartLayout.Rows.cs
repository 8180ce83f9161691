using UnityEngine;

public sealed partial class DepotCartLayout
{
    /// <summary>
    /// Destroys the rows and totals of the last layout: every child of the panel but the two
    /// hidden templates.
    /// </summary>
    void ClearCartButtons()
    {
        foreach (Transform child in panel)
        {
            if (child.gameObject != cartWidget && child.gameObject != totalsWidget)
            {
                Destroy(child.gameObject);
            }
        }
    }

    /// <summary>
    /// Places a row per cube type and currency in the cart (soft, then hard currency), a row per
    /// cube type sold, then, below a gap, the soft currency total (the net sell total when selling
    /// brings in more than the cart costs) and the hard currency total, and sizes the scroll area.
    /// </summary>
    void LayoutCartWidgets()
    {
        Vector3 position = _firstWidgetPos;
        foreach (CubeTypeID type in depotCart.GetCartCubeTypes())
        {
            TimestampPair entry = depotCart.GetCartEntry(type);
            if (entry.low > 0)
            {
                CreateButton(position, type, CurrencyType.SC);
                position.y -= height + spacing;
            }
            if (entry.high > 0)
            {
                CreateButton(position, type, CurrencyType.HC);
                position.y -= height + spacing;
            }
        }
        foreach (CubeTypeID type in depotCart.GetSellCubeTypes())
        {
            CreateButton(position, type, CurrencyType.SellSC);
            position.y -= height + spacing;
        }

        position.y -= totalTopBorder;
        bool netSell = depotCart.GetSellValue() > depotCart.GetCartValue().softCurrency;
        CreateTotalWidget(position, netSell ? CurrencyType.SellSC : CurrencyType.SC, !netSell);
        position.y -= height + spacing;
        if (depotCart.GetTotalCount(CurrencyType.HC) > 0)
        {
            CreateTotalWidget(position, CurrencyType.HC, false);
            position.y -= height + spacing;
        }

        _panelMover.panelSize.y = _firstWidgetPos.y - position.y;
    }
}
