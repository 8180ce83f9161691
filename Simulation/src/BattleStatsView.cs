using System.Collections.Generic;
using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

/// <summary>
/// The battle stats panel. It hands itself to the battle stats screen once injected and starts
/// hidden; the buttons in its chain are the screen's. Each player's row is a copy of the panel's
/// row template, named after the player.
/// </summary>
public sealed class BattleStatsView : MonoBehaviour, IDependencyAware, IChainListener
{
    public BattleStatsPlayerWidget playerRow;

    readonly Dictionary<string, BattleStatsPlayerWidget> _rows = new Dictionary<string, BattleStatsPlayerWidget>();

    [Inject]
    internal BattleStatsScreen Screen { private get; set; }

    void IDependencyAware.OnDependenciesInjected()
    {
        Screen.View = this;
        Hide();
    }

    public void Listen(object message)
    {
        if (message is ButtonType)
        {
            Screen.Clicked((ButtonType)message);
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public bool IsActive()
    {
        return gameObject.activeSelf;
    }

    /// <summary>
    /// The player's row, shown beside the template under its parent, made the first time.
    /// </summary>
    public BattleStatsPlayerWidget Row(string playerName)
    {
        BattleStatsPlayerWidget row;
        if (!_rows.TryGetValue(playerName, out row))
        {
            row = Instantiate(playerRow);
            row.name = playerName;
            row.transform.parent = playerRow.transform.parent;
            row.gameObject.SetActive(true);
            row.SetPlayerName(playerName);
            _rows[playerName] = row;
        }
        return row;
    }
}
