/*
 * NGUI layout of the battle stats panel: set up when the game starts (on Start), and told when the
 * game has ended.
 */
using UnityEngine;

public class BattleStatsPlayerLayout : MonoBehaviour
{
    bool _gameEnded;

    public void Start()
    {
        OnGameStart();
    }

    protected virtual void OnGameStart()
    {
        _gameEnded = false;
    }

    public virtual void GameEnded()
    {
        _gameEnded = true;
    }
}
