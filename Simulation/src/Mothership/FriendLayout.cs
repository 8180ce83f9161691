/*
 * Shows the friends list and sends its actions to the injected friends manager, which is attached
 * on injection and calls back with statuses, invites and errors. Each status update is copied,
 * sorted and rebuilt into rows with a per-friend command menu. Popup clicks are dispatched by
 * command key back to the manager. Panel show and hide go out as signals up the transform chain.
 */
using Mothership.Garage.Thumbnail;
using Svelto.SignalChain;
using Svelto.IoC;
using Svelto.Tasks;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Mothership
{
	public sealed class FriendLayout : MonoBehaviour, 
		IDependencyAware, 
		IChainListener
	{
		#region insepctor fields

		public UIInput _friendSearchEdit = null;
		public UIButton _platoonOwnerSearchButton = null;
		public PanelFlasher _friendNotFoundPanel = null;
		public FriendPlayerList _friendPlayerList = null;
		public UIToggle friendButton = null;

		#endregion


		#region member fields

		/// <summary>
		/// Set by a platoon invite click; Update consumes it to hide this panel and open the
		/// friends scene a frame later.
		/// </summary>
		private bool _queuedShowPlatoonPanel = false;
		/// <summary>
		/// Sorted copy of the last status list, null until SetFriendStatus first runs, so
		/// PlatoonUpdate needs that call first.
		/// </summary>
		private List<PayloadEnvelope> _members;

		#endregion

		#region IDependencyAware

		void IDependencyAware.OnDependenciesInjected()
		{
			// Lets the manager call back into this view; OnDestroy detaches it again.
			friendManager.AttachView(this);
			
			var searchListener = _friendSearchEdit.GetComponent<UIEventListener>();
			// Assignment replaces any existing select handler on the search box.
			searchListener.onSelect = OnSelectSearchEdit;
		}

		#endregion

		#region injected fields

		[Inject]
		internal FriendsManager friendManager
		{
			private get;
			set;
		}

		[Inject]
		internal GuiScreenManager guiInputController
		{
			private get;
			set;
		}

		[Inject]
		internal RetryPrompt friendInviteManager
		{
			private get;
			set;
		}

		[Inject]
		internal InfoScreenPresenter infoDisplay
		{
			private get;
			set;
		}



		#endregion



		#region MonoBehaviour implementation
		private void OnDestroy()
		{
			if (_friendSearchEdit != null)
			{
				var searchListener = _friendSearchEdit.GetComponent<UIEventListener>();
				if (searchListener != null)
				{
					searchListener.onSelect -= OnSelectSearchEdit;
				}
			}

			if (friendManager != null)
			{
				friendManager.DetachView();
			}
		}
		#endregion

		#region IChainListener implementation
		public void Listen(object data)
		{
			if(data is ButtonType)
			{
				// Both values are boxed as Enum, so Equals compares type and value; only
				// InviteUser reacts.
				System.Enum _switch_on = (ButtonType)data;
				System.Enum _sw0 = (ButtonType.InviteUser);
				if(_sw0.Equals(_switch_on)==true)
				{
					OnInviteUserClicked();
				}
			}
		}
		#endregion

		#region UGUI

		public void OnInviteUserSubmitted()
		{
			OnInviteUserClicked();
		}

		#endregion

		#region friend manager callbacks
		internal void SetFriendStatus(IList<PayloadEnvelope> status)
		{
			// Copies the input and clears the old rows before rebuilding, so no stale rows remain.
			_members = new List<PayloadEnvelope>(status);
			
			_friendPlayerList.ClearList();
			
			SortPlayers(ref _members);
			
			foreach (PayloadEnvelope t in _members)
			{
				_friendPlayerList.AddPlayer(t.GetText(), 
				                            t.IsActive(), 
				                            t.GetSender(), 
				                            BuildCommandsForFriend(t),
				                            OnFriendPlayerPopupItemClicked);
			}

			_friendPlayerList.UpdateMoverSize();
		}

		private void SortPlayers(ref List<PayloadEnvelope> members)
		{
			// Order: pending invites, then accepted online, then accepted offline, then the rest;
			// within one status online comes first, then alphabetical by text. E.g. Pending Bo,
			// Accepted online Cy, Accepted offline Al, InviteSent Di sorts in that order.
			members.Sort(
				(player1, player2) =>
				{
					if(player1.GetSender() == player2.GetSender())
					{
						if(player1.IsActive() == player2.IsActive())
						{
							return player1.GetText().CompareTo(player2.GetText());
						}
						
						if(player1.IsActive() == true) { return -1; }
						if(player2.IsActive() == true) { return 1; }
						
						return 0;
					}
					
					if(player1.GetSender() == FriendInviteStatus.InvitePending) { return -1; }
					if(player2.GetSender() == FriendInviteStatus.InvitePending) { return 1; }

					if(player1.GetSender() == FriendInviteStatus.Accepted
					   && player1.IsActive() == true)
					{ return -1; }

					if(player2.GetSender() == FriendInviteStatus.Accepted
					   && player2.IsActive() == true)
					{ return 1; }
					
					if(player1.GetSender() == FriendInviteStatus.Accepted) { return -1; }
					if(player2.GetSender() == FriendInviteStatus.Accepted) { return 1; }
					
					// Two different statuses that are neither pending nor accepted compare equal,
					// so their relative order is not fixed.
					return 0;
				});
		}

		internal void SetInvite(int serverFriendId, System.Action<bool> responseFunction)
		{
			friendInviteManager.Begin(serverFriendId, responseFunction);
		}
		#endregion

		internal void ShowError(string displayText, bool cannotPlayWithFriend = false)
		{
			_friendNotFoundPanel.Show(displayText, 
			                          cannotPlayWithFriend);
		}

		internal void FullError(string displayText)
		{
			// Modal error with a localized title and close button, unlike ShowError, which uses
			// the inline flashing panel.
			infoDisplay.ShowError(new GenericErrorData(
				StringTableBase<StringTable>.Instance.GetString("Social_OkError"),
				displayText,
				StringTableBase<StringTable>.Instance.GetString("Word_Close"), null));
		}
		
		internal void HideFriendPanel()
		{
			// Signals up the transform chain, then syncs the toggle so it matches the panel.
			new SignalChain(transform).Send(ButtonType.HideAPanel);
			friendButton.value = false;
		}

		internal void ShowPlatoonPanel()
		{
			new SignalChain(transform).Send(ButtonType.ShowAPanel);
			friendButton.value = true;
		}

		internal void PlatoonUpdate()
		{
			// Refreshes only the command menus, matched by text, keeping the stored order.
			for (int i = 0; i < _members.Count; i++)
			{
				_friendPlayerList.UpdateCommands(_members[i].GetText(), BuildCommandsForFriend(_members[i]));
			}
		}

		#region GUI interaction methods

		private void OnInviteUserClicked()
		{
			string userName = _friendSearchEdit.value;
			
			if (userName.Length != 0)
			{
				friendManager.SendFriendRequest(userName);
			}
		}

		private void OnPlatoonInviteClicked(string userName)
		{
			if(userName.Length > 0)
			{
				friendManager.OpenFriendProfile(userName);
				_queuedShowPlatoonPanel = true;
			}
		}

		private void Update()
		{
			if (_queuedShowPlatoonPanel)
			{
				// The flag is cleared first, so only one coroutine starts; it waits one frame, then
				// hides the panel and opens the friends scene.
				_queuedShowPlatoonPanel = false;
				TaskRunner.Instance.Run(ShowScreenAfterDelay(delegate
				                                             {
					                                             HideFriendPanel();
					                                             friendManager.ShowFriendsScene();
				                                             }));
			}
			
			// Checked every frame, so the no-connection error is shown again each frame while the
			// manager is not initialized.
			if (friendManager.IsInitialized() == false)
			{
				ShowError(StringTableBase<StringTable>.Instance.GetString(SocialReason.STR_SOCIAL_REASON_NO_CONNECTION.ToString()), false);
			}
		}

		IEnumerator ShowScreenAfterDelay(Action showWindow)
		{
			yield return null;
			showWindow();
		}

		private void OnFriendPlayerPopupItemClicked(String userName, string clickedKey)
		{
			// Keys must match those built in BuildCommandsForFriend; unknown keys do nothing.
			switch(clickedKey)
			{
			case"remove":
				friendManager.CreateFriendList(userName);
				break;
			case"invite":
				OnPlatoonInviteClicked(userName);
				break;
			case"accept":
				friendManager.ResendFriendInvite(userName);
				break;
			case "step2":
				friendManager.BlockFriend(userName);
				break;
			case "stepAndMessage":
				friendManager.RemoveFriend(userName);
				break;
			case "onlyMessage":
				friendManager.CancelFriendInvite(userName);
				break;
			}
		}

		private void OnSelectSearchEdit(GameObject gameObject, bool isSelected)
		{
			// Blocks keyboard shortcuts while typing, then restores GUI shortcuts without screen
			// switching on deselect.
			if (isSelected)
			{
				guiInputController.SetShortCutMode(ShortCutMode.NoKeyboardInputAllowed);
			}
			else
			{
				guiInputController.SetShortCutMode(ShortCutMode.OnlyGUINoSwitching);
			}
		}

		private Dictionary<string, string> BuildCommandsForFriend(PayloadEnvelope friend)
		{
			Dictionary<string, string> commands = new Dictionary<string, string>();

			// Accepted friends always get step2, and remove only while active; they also get
			// invite when there is no platoon or it is uninitialized or local. Sent invites get
			// stepAndMessage, pending ones get accept and onlyMessage, and other statuses get an
			// empty menu. Each key is added once per case, so Add never meets a duplicate.
			switch (friend.GetSender())
			{
			case FriendInviteStatus.Accepted:
				if (friend.IsActive() == true)
				{
					commands.Add("remove",
						StringTableBase<StringTable>.Instance.GetString("Social_PlatoonListRemoveCommand"));

					Party group = friendManager.GetPlatoon();
					if (group == null || group.IsInitialized() == false || group.IsLocal() == true)
					{
						commands.Add("invite",
							StringTableBase<StringTable>.Instance.GetString("Social_PlatoonListInviteCommand"));
					}
				}
				commands.Add("step2", StringTableBase<StringTable>.Instance.GetString("Social_PlatoonListStep2Command"));
				break;
			case FriendInviteStatus.InviteSent:
				commands.Add("stepAndMessage", StringTableBase<StringTable>.Instance.GetString("Social_PlatoonListMoveToFriendsAndMessageCommand"));
				break;
			case FriendInviteStatus.InvitePending:
				commands.Add("accept", StringTableBase<StringTable>.Instance.GetString("Social_PlatoonListAcceptCommand"));
				commands.Add("onlyMessage", StringTableBase<StringTable>.Instance.GetString("Social_PlatoonListMessageOnlyCommand"));
				break;
			}
			return commands;
		}
		#endregion
	}
}
