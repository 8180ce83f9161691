/*
 * Drives the local side of an in-match surrender vote. The injected ProgressTimer reports vote
 * starts, vote updates, countdown progress and timeout through listeners registered once
 * dependencies are injected. This engine forwards those reports to the bound SurrenderVoteView and
 * plays Fabric sounds. Player input casts one yes or no vote per vote, a timeout casts no for the
 * player, and either way the vote goes out as a SurrenderVoteCommand. A view must be bound with
 * BindVoteView before the service fires any listener, since every handler calls into _voteView.
 */
using System.Collections.Generic;
using Svelto.DataStructures;
using Svelto.Context;
using Svelto.ES.Legacy;
using Svelto.Tasks;
using Svelto.Ticker;
using Simulation;

#pragma warning disable

sealed class SurrenderVoteEngine : InputComponentBase, IDependencyAware, IInputComponent, IWaitForFrameworkDestruction, IComponent, ITickable
{
    SurrenderVoteView                                    _voteView;
    int                                                  _votesCast;
    TargetRegistry                                       _localPlayer;
    ProgressTimer                                        _voteService;
    CommandFactory2                                      _commandBuilder;

    public SurrenderVoteEngine()
    {
    }

    void IDependencyAware.OnDependenciesInjected()
    {
        // Each listener added here is removed with the same delegate in OnFrameworkDestroyed.
        VoteService.AddItemsChangedListener(OnVotesUpdated);
        VoteService.AddTickListener(ShowVote);
        VoteService.AddStartListener(HideVoteDelayed);
        VoteService.AddStopListener(MarkPlayerVoted);
        VoteService.AddFinishListener(MarkVoteInitiated);
        VoteService.SubscribeFrame(OnVoteTimeout);
        VoteService.SubscribeFrameProgress(UpdateTimer);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        VoteService.RemoveItemsChangedListener(OnVotesUpdated);
        VoteService.RemoveTickListener(ShowVote);
        VoteService.RemoveStartListener(HideVoteDelayed);
        VoteService.RemoveStopListener(MarkPlayerVoted);
        VoteService.RemoveFinishListener(MarkVoteInitiated);
        VoteService.UnsubscribeFrame(OnVoteTimeout);
        VoteService.UnsubscribeFrameProgress(UpdateTimer);
    }

    [Svelto.IoC.Inject]
    internal TargetRegistry                                     LocalPlayer
    {
        private get { return _localPlayer; }
        set { _localPlayer = value; }
    }

    [Svelto.IoC.Inject]
    internal ProgressTimer                                      VoteService
    {
        private get { return _voteService; }
        set { _voteService = value; }
    }

    [Svelto.IoC.Inject]
    internal CommandFactory2                                    CommandBuilder
    {
        private get { return _commandBuilder; }
        set { _commandBuilder = value; }
    }

    public void HandleCharacterInput(InputCharacterData commands)
    {
        // isReady is set as soon as a vote is cast, so later input is ignored until the service
        // clears it; yes is checked first, so pressing both counts as yes.
        if (VoteService.isReady == false)
        {
            if (commands.data[19] > 0)
            {
                _votesCast++;
                VoteService.isReady = true;
                CastVote(true);
            }
            else
                if (commands.data[20] > 0)
                {
                    _votesCast++;
                    VoteService.isReady = true;
                    CastVote(false);
                }
        }
    }

    public void BindVoteView(SurrenderVoteView surrenderVoteView)
    {
        _voteView = surrenderVoteView;
    }

    public void UnbindVoteView(SurrenderVoteView surrenderVoteView)
    {
        _voteView = null;
    }

    public void Tick(float delta)
    {
        // Feeds each frame's delta to the service's timer.
        VoteService.SetRate(delta);
    }

    void CastVote(bool vote)
    {
        // Sends the vote, stops the countdown, then updates the view to show that the player has
        // voted.
        CommandBuilder.Build<SurrenderVoteCommand>().Inject(vote).Execute();
        VoteService.Stop();
        MarkPlayerVoted();
    }

    void OnVotesUpdated(FasterList<bool> votes, int votesCount)
    {
        _voteView.UpdateVotes(votes, votesCount);

        // Reads the last entry, so the list must not be empty; that newest vote picks which of two
        // sounds plays.
        if(votes[votes.Count -1])
        {
            Fabric.EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700156595), Fabric.EventAction.PlaySound);
        }
        else
        {
            Fabric.EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700156251), Fabric.EventAction.PlaySound);
        }
    }

    void UpdateTimer(double remainingTimeInSeconds)
    {
        // The countdown display stops updating once the local player has voted.
        if (VoteService.IsReady() == false)
            _voteView.UpdateTimer(remainingTimeInSeconds);
    }

    void OnVoteTimeout()
    {
        // A timeout counts as a no vote only if the player has not voted yet.
        if (VoteService.IsReady() == false)
            CastVote(false);
    }

    void ShowVote(int answerToBeDisplayed)
    {
        _voteView.ShowTimer();
        _voteView.Show(answerToBeDisplayed);
        Fabric.EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700156260), Fabric.EventAction.PlaySound);
    }

    void HideVoteDelayed()
    {
        TaskRunner.Instance.Run(HideVote(), true);
    }

    System.Collections.IEnumerator HideVote()
    {
        // HideVoteDelayed returns at once; TaskRunner steps this iterator, which keeps the view up
        // for two seconds before the hide sound and Hide.
        yield return new UnityEngine.WaitForSeconds(2f);

        Fabric.EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700156568), Fabric.EventAction.PlaySound);
        _voteView.Hide();
    }

    void MarkPlayerVoted()
    {
        _voteView.PlayerVoted();
    }

    void MarkVoteInitiated()
    {
        _voteView.PlayerInitiatedVote();
    }
}
