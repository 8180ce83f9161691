/// <summary>
/// The practice battle's main-menu binding (MainSimulationSinglePlayerAI); no battle code reads a
/// member of it.
/// </summary>
internal sealed class MainMenuView : MainMenuController
{
}
