/// <summary>
/// The practice battle's main-menu contract, bound to MainMenuView by its root
/// (MainSimulationSinglePlayerAI); no battle code reads a member of it.
/// </summary>
internal interface MainMenuController
{
}
