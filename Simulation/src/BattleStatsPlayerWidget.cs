/*
 * NGUI row of one player in the battle stats panel: the player's name, and the value of each stat
 * it is given, its score on its label, starting from none when the game starts.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleStatsPlayerWidget : MonoBehaviour
{
    public UILabel nameLabel;
    public UILabel scoreLabel;

    readonly Dictionary<InGameStatId, uint> _stats = new Dictionary<InGameStatId, uint>();

    public void Start()
    {
        OnGameStart();
    }

    protected virtual void OnGameStart()
    {
        _stats.Clear();
    }

    public void SetPlayerName(string playerName)
    {
        nameLabel.text = playerName;
    }

    public virtual void SetStatsLabel(InGameStatId statId, uint value)
    {
        _stats[statId] = value;
        if (statId == InGameStatId.Score)
        {
            scoreLabel.text = value.ToString();
        }
    }

    public virtual void GameEnd()
    {
    }
}
