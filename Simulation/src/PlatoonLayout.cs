/*
 * Drives the squad panel. It shows either the owner view, with a search box for inviting by name,
 * or the member view, with a leave button. It fills the member list and routes button signals and
 * member popup actions to the injected PlatoonController. After injection it registers with the
 * controller, asks for pending invites and deactivates its GameObject. Each later enable queries
 * invites again, and each disable hides the blocker.
 */
using System.Collections;
using System.Collections.Generic;
using Svelto.Tasks;
using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

public sealed partial class PlatoonLayout : MonoBehaviour, IDependencyAware, IChainListener
{
	public UILabel _platoonTitle;

	public UIPanel _platoonOwnerPanel;

	public UIInput _platoonOwnerSearchEdit;

	public UIButton _platoonOwnerSearchButton;

	public PanelFlasher _platoonOwnerSearchNotFoundPanel;

	public UIPanel _platoonMemberPanel;

	public UIButton _platoonMemberLeaveButton;

	public PlatoonPlayerList _platoonPlayerList;

	public UIToggle platoonButton;

	/// <summary>
	/// Which view is showing; BuildCommandsForMember reads it to decide whether to offer kick.
	/// </summary>
	private PlatoonUiState _uiState;

	private PlatoonController _platoonPresenter;

	private GuiScreenManager _guiInputController;

	private PlatoonInviteController _platoonInviteManager;

	private InfoScreenPresenter _infoDisplay;

	private ChatPresenterBase _chatPresenter;

	void IDependencyAware.OnDependenciesInjected()
	{
		platoonPresenter.SetPlatoonLayout(this);
		platoonPresenter.QueryMemberNamesFresh(OnPendingInvitesLoaded);
		base.gameObject.SetActive(false);
	}

	[Inject]
	internal PlatoonController platoonPresenter
	{
		private get
		{
			return _platoonPresenter;
		}
		set
		{
			_platoonPresenter = value;
		}
	}

	[Inject]
	internal GuiScreenManager guiInputController
	{
		private get
		{
			return _guiInputController;
		}
		set
		{
			_guiInputController = value;
		}
	}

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
	internal InfoScreenPresenter infoDisplay
	{
		private get
		{
			return _infoDisplay;
		}
		set
		{
			_infoDisplay = value;
		}
	}

	[Inject]
	internal ChatPresenterBase chatPresenter
	{
		private get
		{
			return _chatPresenter;
		}
		set
		{
			_chatPresenter = value;
		}
	}

	/// <summary>
	/// Only the first invite is queued; a null or empty array hides the invite popup instead.
	/// </summary>
	public void SetInvites(string[] invites)
	{
		if (invites != null && invites.Length > 0)
		{
			SetInvite(invites[0]);
		}
		else
		{
			platoonInviteManager.HidePopup();
		}
	}

	private void Start()
	{
		// Selecting or leaving the search field switches keyboard shortcut handling through
		// OnSelectSearchEdit.
		UIEventListener component = _platoonOwnerSearchEdit.GetComponent<UIEventListener>();
		component.onSelect = OnSelectSearchEdit;
		_platoonTitle.text = StringTableBase<StringTable>.Instance.GetString("platoon-title");
	}

	private void OnDestroy()
	{
		// Undoes the registrations made in Start and OnDependenciesInjected, checking each
		// reference first because it may already be gone during teardown.
		if (_platoonOwnerSearchEdit != null)
		{
			UIEventListener component = _platoonOwnerSearchEdit.GetComponent<UIEventListener>();
			if (component != null)
			{
				component.onSelect -= OnSelectSearchEdit;
			}
		}
		if (platoonPresenter != null)
		{
			platoonPresenter.ClearPlatoonLayout();
		}
	}

	private void OnEnable()
	{
		// Skipped while the presenter has not been injected yet.
		if (platoonPresenter != null)
		{
			platoonPresenter.QueryMemberNames(OnPendingInvitesLoaded);
			platoonPresenter.NoOp();
		}
	}

	private void OnDisable()
	{
		if (platoonPresenter != null)
		{
			platoonPresenter.HidePlatoonBlocker();
		}
	}

	private void OnPendingInvitesLoaded(string[] invites)
	{
		// Expects a non-null array; an empty one leaves the popup unchanged.
		if (invites.Length > 0)
		{
			SetInvite(invites[0]);
		}
	}

	public void Listen(object obj)
	{
		if (!(obj is ButtonType))
		{
			return;
		}
		switch ((ButtonType)obj)
		{
		case ButtonType.InviteUser:
			OnInviteUserClicked();
			break;
		case ButtonType.LeavePlatoon:
			OnLeavePlatoonClicked();
			break;
		}
	}

	public void OnInviteUserSubmitted()
	{
		OnInviteUserClicked();
	}

	internal void UpdatePlatoon(string localId, Party members)
	{
		// The owner view is chosen when there is no initialized party or the party title equals
		// the local id. For example, title "A" with localId "A" gives CreateOrOwner, while localId
		// "B" gives Member.
		PlatoonUiState value = ((!members.IsInitialized() || members.GetTitle() == localId) ? PlatoonUiState.CreateOrOwner : PlatoonUiState.Member);
		// The state must be set before SetMemberStatuses, because BuildCommandsForMember reads
		// _uiState.
		SetPlatoonState(value);
		SetMemberStatuses(localId, members);
	}

	private void SetPlatoonState(PlatoonUiState state)
	{
		_uiState = state;
		_platoonOwnerPanel.gameObject.SetActive(state == PlatoonUiState.CreateOrOwner);
		_platoonMemberPanel.gameObject.SetActive(state == PlatoonUiState.Member);
		_platoonOwnerSearchNotFoundPanel.gameObject.SetActive(false);
	}

	/// <summary>
	/// platoonOwnerId receives the local player's id from UpdatePlatoon. The list is rebuilt in a
	/// fixed order: the leader (flagged true), then the local player if different, then everyone
	/// else, with both skipped by id. With no initialized party only the local player is listed,
	/// shown as Ready and flagged as leader.
	/// </summary>
	private void SetMemberStatuses(string platoonOwnerId, Party members)
	{
		_platoonPlayerList.ClearList();
		if (members.IsInitialized())
		{
			QueueSlot platoonLeader = members.FindMember(members.GetTitle());
			QueueSlot playerMember = members.FindMember(platoonOwnerId);
			_platoonPlayerList.AddPlayer(platoonLeader.playerId, platoonLeader.status, true, BuildCommandsForMember(platoonLeader.playerId, platoonOwnerId), OnPlatoonPlayerPopupItemClicked);
			if (platoonOwnerId != platoonLeader.playerId)
			{
				_platoonPlayerList.AddPlayer(playerMember.playerId, playerMember.status, false, BuildCommandsForMember(platoonOwnerId, platoonOwnerId), OnPlatoonPlayerPopupItemClicked);
			}
			foreach (QueueSlot otherMember in members.GetMembers())
			{
				if (otherMember.playerId != platoonLeader.playerId && otherMember.playerId != playerMember.playerId)
				{
					_platoonPlayerList.AddPlayer(otherMember.playerId, otherMember.status, false, BuildCommandsForMember(otherMember.playerId, platoonOwnerId), OnPlatoonPlayerPopupItemClicked);
				}
			}
			return;
		}
		_platoonPlayerList.AddPlayer(platoonOwnerId, QueueSlot.QueueStatus.Ready, true, BuildCommandsForMember(platoonOwnerId, platoonOwnerId), OnPlatoonPlayerPopupItemClicked);
	}

	internal void SetInvite(string invite)
	{
		// Invites that arrive while the panel is inactive are dropped, not queued.
		if (base.gameObject.activeInHierarchy)
		{
			platoonInviteManager.QueueInvite(invite);
		}
	}

	internal void ShowSmallError(string error)
	{
		_platoonOwnerSearchNotFoundPanel.Show(error, false);
	}

	internal void ShowPlatoonPanel()
	{
		// Sends ShowAPanel up the signal chain from this transform, then checks the squad tab
		// toggle.
		new SignalChain(base.transform).Send(ButtonType.ShowAPanel);
		platoonButton.value = true;
	}

	private void OnInviteUserClicked()
	{
		string value = _platoonOwnerSearchEdit.value;
		// Empty text is ignored; any other value goes to the controller as typed.
		if (value.Length != 0)
		{
			platoonPresenter.InviteMember(value);
		}
	}

	private void OnLeavePlatoonClicked()
	{
		platoonPresenter.FetchPlatoon();
	}

	private void OnPlatoonPlayerPopupItemClicked(string playerId, string item)
	{
		switch (item)
		{
		case "profile-button":
			TaskRunner.Instance.Run(FocusMessageAfterDelay(playerId), true);
			break;
		case "kick-button":
			platoonPresenter.JoinPlatoonByName(playerId);
			break;
		}
	}

	private IEnumerator FocusMessageAfterDelay(string chatName)
	{
		// Waits one frame, then closes the GUI screens and passes the player id to the chat
		// presenter.
		yield return null;
		guiInputController.SetScreenState(GuiScreens.None, GuiInputType.Hide);
		chatPresenter.SendRaw(chatName);
	}

	private void OnSelectSearchEdit(GameObject go, bool state)
	{
		// While the search field has focus, all keyboard shortcuts are blocked so typing is not
		// read as commands. When focus is lost, GUI-only shortcuts without screen switching
		// return.
		if (state)
		{
			guiInputController.SetShortCutMode(ShortCutMode.NoKeyboardInputAllowed);
		}
		else
		{
			guiInputController.SetShortCutMode(ShortCutMode.OnlyGUINoSwitching);
		}
	}

	/// <summary>
	/// Maps popup button ids to string-table keys for one row. The local player's own row gets
	/// none, and other rows get view profile, plus kick only in owner view. For example, in owner
	/// view with member "B" and owner "A", the row gets kick-button and profile-button.
	/// </summary>
	private Dictionary<string, string> BuildCommandsForMember(string memberId, string owner)
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		if (memberId != owner)
		{
			if (_uiState == PlatoonUiState.CreateOrOwner)
			{
				dictionary.Add("kick-button", "traineeselect-kicktrainee");
			}
			dictionary.Add("profile-button", "header-view-profile");
		}
		return dictionary;
	}

	private void Update()
	{
		// Checked every frame, so the no-connection message is shown again each frame while the
		// context is not ready.
		if (!platoonPresenter.IsContextReady())
		{
			ShowSmallError(StringTableBase<StringTable>.Instance.GetString(SocialReason.STR_SOCIAL_REASON_NO_CONNECTION.ToString()));
		}
	}
}
