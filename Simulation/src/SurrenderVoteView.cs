/*
 * NGUI view of a surrender vote: binds to the vote engine on Start and unbinds on destruction;
 * shows the votes cast, the time left and whether the local player voted or started the vote.
 */
using Svelto.DataStructures;
using Svelto.IoC;
using UnityEngine;

public sealed class SurrenderVoteView : MonoBehaviour
{
    public UILabel votesLabel;
    public UILabel timerLabel;
    public GameObject timer;
    public GameObject votedMark;
    public GameObject initiatorMark;

    int _answerShown;

    [Inject]
    internal SurrenderVoteEngine voteEngine { private get; set; }

    public void Start()
    {
        voteEngine.BindVoteView(this);
        gameObject.SetActive(false);
    }

    public void OnDestroy()
    {
        voteEngine.UnbindVoteView(this);
    }

    public void UpdateVotes(FasterList<bool> votes, int votesCount)
    {
        int yes = 0;
        for (int i = 0; i < votes.Count; i++)
        {
            if (votes[i])
            {
                yes++;
            }
        }
        votesLabel.text = yes + "/" + votesCount;
    }

    public void UpdateTimer(double remainingTimeInSeconds)
    {
        timerLabel.text = ((int)System.Math.Ceiling(remainingTimeInSeconds)).ToString();
    }

    public void ShowTimer()
    {
        timer.SetActive(true);
    }

    public void Show(int answerToBeDisplayed)
    {
        _answerShown = answerToBeDisplayed;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void PlayerVoted()
    {
        votedMark.SetActive(true);
    }

    public void PlayerInitiatedVote()
    {
        initiatorMark.SetActive(true);
    }
}
