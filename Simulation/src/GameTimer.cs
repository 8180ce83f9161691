/*
 * NGUI view of the battle clock: hands itself to the timer controller on Start and shows the game
 * time it is given as minutes and seconds.
 */
using Svelto.IoC;
using UnityEngine;

public sealed class GameTimer : MonoBehaviour
{
    public UILabel timeLabel;

    [Inject]
    internal BattleTimerController timerController { private get; set; }

    public void Start()
    {
        timerController.SetTimer(this);
    }

    public void SetTime(float time)
    {
        int seconds = Mathf.Max(0, (int)time);
        timeLabel.text = (seconds / 60).ToString("00") + ":" + (seconds % 60).ToString("00");
    }
}
