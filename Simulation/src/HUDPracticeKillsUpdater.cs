/*
 * NGUI view for the current kill count: on Start it zeroes the label, hides itself and registers
 * with the injected presenter, which shows it with the current count; destruction unregisters.
 */
using Svelto.IoC;
using UnityEngine;

public sealed class HUDPracticeKillsUpdater : MonoBehaviour
{
	public UILabel killsValueLabel;

    private HUDPracticeKillsPresenter _hudPracticeKillsPresenter;

    [Inject]
    internal HUDPracticeKillsPresenter killsPresenter
    {
        private get
        {
            return _hudPracticeKillsPresenter;
        }
        set
        {
            _hudPracticeKillsPresenter = value;
        }
    }

    public void Start()
	{
        killsValueLabel.text = "0";
		gameObject.SetActive(false);

        if (killsPresenter != null)
        {
            killsPresenter.RegisterView(this);
        }
    }


	public void OnDestroy()
	{
        if (killsPresenter != null)
        {
            killsPresenter.UnregisterView();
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

	public void UpdateKillsValue(int newKillsValue)
	{
        // Only sets the text; visibility changes come solely from Show and Hide.
        killsValueLabel.text = newKillsValue.ToString();
	}
}
