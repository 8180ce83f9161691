/*
 * NGUI view of the countdown to the game's start in the lobby: binds to the countdown on Start,
 * shows the seconds left, and closes when the game starts.
 */
using Svelto.IoC;
using UnityEngine;

public sealed class LobbyGameStartView : MonoBehaviour
{
    public UILabel timerLabel;

    [Inject]
    internal LobbyStartCountdown countdown { private get; set; }

    public void Start()
    {
        countdown.Bind(this);
    }

    public void SetTimer(float seconds)
    {
        timerLabel.text = Mathf.CeilToInt(seconds).ToString();
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
