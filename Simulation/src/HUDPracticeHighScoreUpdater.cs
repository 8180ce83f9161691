/*
 * NGUI view for the stored best kill count: on Start it zeroes the label, hides itself and
 * registers with the injected presenter, which shows it with the stored value; destruction
 * unregisters.
 */
using Svelto.IoC;
using UnityEngine;

public sealed class HUDPracticeHighScoreUpdater : MonoBehaviour
{
	public UILabel highScoreValueLabel;

    private HUDPracticeHighScorePresenter _hudPracticeHighScorePresenter;

	[Inject]
    internal HUDPracticeHighScorePresenter highScorePresenter
    {
        private get
        {
            return _hudPracticeHighScorePresenter;
        }
        set
        {
            _hudPracticeHighScorePresenter = value;
        }
    }

    public void Start()
	{
        highScoreValueLabel.text = "0";
		gameObject.SetActive(false);

        if (highScorePresenter != null)
        {
            highScorePresenter.RegisterView(this);
        }
    }


	public void OnDestroy()
	{
        if (highScorePresenter != null)
        {
            highScorePresenter.UnregisterView();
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

    public void UpdateHighScore(int newHighScore)
    {
        // Reactivates the object, so a new best reappears even after Hide.
        gameObject.SetActive(true);
        highScoreValueLabel.text = newHighScore.ToString();
    }
}
