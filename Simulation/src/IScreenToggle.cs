/// <summary>
/// A part of the garage that is switched on and off with the screen showing it.
/// </summary>
internal interface IScreenToggle
{
    bool IsActive();

    ScreenResult Activate();

    bool Deactivate();
}
