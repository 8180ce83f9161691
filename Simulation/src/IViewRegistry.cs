using System.Collections.Generic;

/// <summary>
/// Holds the enemy machines' hover views the player view engine creates during the battle.
/// </summary>
internal sealed class IViewRegistry
{
    readonly List<HoverController> _views = new List<HoverController>();

    public void Register(HoverController view)
    {
        _views.Add(view);
    }
}
