/*
 * NGUI view of the surrender cooldown: binds to its presenter on Start and unbinds on destruction;
 * shows the seconds left before another vote may start, or that a vote is in progress.
 */
using Svelto.IoC;
using UnityEngine;

public sealed class SurrenderCooldownView : MonoBehaviour
{
    public UILabel cooldownLabel;
    public GameObject cooldownTimer;
    public GameObject voteInProgress;

    [Inject]
    internal SurrenderCooldownPresenter presenter { private get; set; }

    public void Start()
    {
        presenter.BindView(this);
    }

    public void OnDestroy()
    {
        presenter.UnbindView(this);
    }

    public void UpdateCooldownTimeLeft(int timeLeft)
    {
        cooldownLabel.text = timeLeft.ToString();
    }

    public void FlipCooldownTimerVisibility()
    {
        cooldownTimer.SetActive(!cooldownTimer.activeSelf);
    }

    public void ShowVoteInProgress()
    {
        voteInProgress.SetActive(true);
    }
}
