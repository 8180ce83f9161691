/*
 * NGUI row of one player in the battle stats panel: keeps the value of each stat it is given,
 * starting from none when the game starts.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleStatsPlayerWidget : MonoBehaviour
{
    readonly Dictionary<InGameStatId, uint> _stats = new Dictionary<InGameStatId, uint>();

    public void Start()
    {
        OnGameStart();
    }

    protected virtual void OnGameStart()
    {
        _stats.Clear();
    }

    public virtual void SetStatsLabel(InGameStatId statId, uint value)
    {
        _stats[statId] = value;
    }

    public virtual void GameEnd()
    {
    }
}
