/*
 * The presenter of the battle HUD's protonium panel: the view registers with it, and the fusion
 * tower engines push the teams' protonivity multipliers and their towers' full protonium amounts.
 */
using Simulation;

internal sealed class ProtonivityUpdater
{
    NormalModeBattleStatsView _view;

    int _friendlyMaxProtonium;
    int _enemyMaxProtonium;

    internal void RegisterView(NormalModeBattleStatsView view)
    {
        _view = view;
    }

    internal void UnregisterView()
    {
        _view = null;
    }

    internal void UpdateProtonivity(float friendlyMultiplier, float enemyMultiplier)
    {
        if (_view != null)
            _view.UpdateProtonivityLabel(friendlyMultiplier.ToString("0.0"), enemyMultiplier.ToString("0.0"));
    }

    internal void UpdateMaxProtoniumAmount(int friendlyMaxProtonium, int enemyMaxProtonium)
    {
        _friendlyMaxProtonium = friendlyMaxProtonium;
        _enemyMaxProtonium = enemyMaxProtonium;
    }
}
