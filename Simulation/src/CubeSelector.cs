/*
 * A build-mode cube picker that registers itself with the injected BuildModeScreen2 in Start and
 * stays hidden until Show. As a signal-chain listener, it passes a cube pick on as a build-button
 * press. A confirm-popup button is passed on as its result, together with the don't-show-again
 * checkbox state, and the popup then closes.
 */
using Svelto.IoC;
using Svelto.SignalChain;
using System;
using UnityEngine;


public sealed class CubeSelector : MonoBehaviour, IChainListener, IChainRoot
{
    public GameObject buildConfirmPopup;
    public UIToggle dontShowAgainCheckbox;

    private bool _isActive;

    [Inject]
    internal BuildModeScreen2 cubeSelectorDisplay
    {
        private get;
        set;
    }

	private void Start()
	{
        cubeSelectorDisplay.cubeSelector = this;
        // Hides straight away, so the panel and its popup start inactive.
        Hide();
	}

    public void Show()
    {
        _isActive = true;
        gameObject.SetActive(true);
        // The layout is looked up on every Show, and its setup is skipped if there is none.
        var cubeSelectorLayout = gameObject.GetComponentInChildren<CubeSelectorLayout>();
        if (cubeSelectorLayout != null){
            cubeSelectorLayout.ShowCubeSelector();
        }
        AnalyticsTracker.TrackBuildStart();
    }

    public void Hide()
	{
        _isActive = false;
        buildConfirmPopup.SetActive(false);
        gameObject.SetActive(false);
	}

    public bool IsActive()
    {
        return _isActive;
    }


	public void Listen(object obj)
	{
		if (obj is CubeTypeID)
		{
		    cubeSelectorDisplay.OnBuildButtonPressed();
		}
        else if (obj is ButtonType)
        {
            // obj arrives boxed; Convert.ToInt32 reads the enum's number before it is cast back to
            // ButtonType.
            var type = (ButtonType) Convert.ToInt32(obj);
            cubeSelectorDisplay.OnConfirmPopupResult(type, dontShowAgainCheckbox.value);
            buildConfirmPopup.SetActive(false);
        }
	}

    public void ShowBuildConfirmPopUp()
    {
        buildConfirmPopup.SetActive(true);
    }
}
