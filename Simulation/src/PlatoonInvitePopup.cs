/*
 * Popup for a pending squad invite. On Start it registers with the injected
 * PlatoonInviteController and hides itself. The controller later calls Show with the text to
 * display, which also loads the friends-only toggle from the opt-in settings. Every signal that
 * reaches Listen hides the popup, and button signals first pass accept, decline or decline-all to
 * the controller.
 */
using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

public sealed class PlatoonInvitePopup : MonoBehaviour, IChainListener
{
	public UILabel userNameLabel;

	public UIToggle friendsOnlyToggle;

	private PlatoonInviteController _platoonInviteManager;

	private OptInSettingsEngine _socialSettings;

	[Inject]
	internal PlatoonInviteController platoonInviteManager
	{
		private get
		{
			return _platoonInviteManager;
		}
		set
		{
			_platoonInviteManager = value;
		}
	}

	[Inject]
	internal OptInSettingsEngine socialSettings
	{
		private get
		{
			return _socialSettings;
		}
		set
		{
			_socialSettings = value;
		}
	}

	private void Start()
	{
		platoonInviteManager.AttachPopup(this);
		Hide();
	}

	public void Show(string infoText)
	{
		userNameLabel.text = infoText;
		friendsOnlyToggle.value = socialSettings.IsEnabled();
		base.gameObject.SetActive(true);
	}

	public void Hide()
	{
		base.gameObject.SetActive(false);
	}

	public void Listen(object obj)
	{
		if (obj is ButtonType)
		{
			switch ((ButtonType)obj)
			{
			case ButtonType.AcceptPlatoonInvite:
				platoonInviteManager.AcceptInvite();
				break;
			case ButtonType.DeclinePlatoonInvite:
				platoonInviteManager.DeclineInvite();
				break;
			case ButtonType.DeclineAllPlatoonInvites:
				platoonInviteManager.ClearPlatoon();
				break;
			}
			// Runs for any button signal, including ones not matched above, so the friends-only
			// choice is saved whichever button closed the popup.
			socialSettings.SetEnabled(friendsOnlyToggle.value);
		}
		Hide();
	}
}
