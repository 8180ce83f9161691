/// <summary>
/// The laser weapons' impact effects and sounds, for the rail guns.
/// </summary>
internal sealed class RailWeaponEffectsEngine : LaserWeaponEffectsEngine
{
    public RailWeaponEffectsEngine(ActionHub events) : base(events, WeaponCategory.RailGun)
    {
    }
}
