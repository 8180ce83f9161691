/*
 * Drives the HUD chat panel: channel tabs, tab flashing, shortcut keys, fading of the edit line
 * and panel placement per screen. Requests are stored in fields and applied in Update. Channel
 * switches go through _toggleChangeQueued, tab enabling through _updateEnabledQueue, and focus
 * through _hideQueued and _forceFocusQueued. The toggles list is indexed by ToggleType, so it must
 * hold Global, Platoon, Friend1, Friend2 and Friend3 in that order.
 */
using UnityEngine;
using Svelto.IoC;
using System.Collections.Generic;
using System;

public sealed class HUDChatWidget : ChatWidget, IDependencyAware
	{
		/// <summary>
		/// StringTable key for the greyed prompt that fills the edit line while it is unselected;
		/// it is re-read on every localisation change.
		/// </summary>
		private const string _greyedTextEntryPrompt = "strEnterToType";
		/// <summary>
		/// Copied into _maxMessageAge during injection, so messages age out after twelve seconds.
		/// </summary>
		private const float _messageDuration = 12.0f;
		/// <summary>
		/// Alpha of the edit line, tab text, background and cursor while chat is not selected; the
		/// selected alpha is 1.
		/// </summary>
		private const float editFadedOutAlpha = 0.4f;
		private const float editAlphaFadeTime = 0.5f;
		
		public UISprite editTextBackground;
		public UISprite cursorSprite;
		
		public List<UIToggle> toggles;
		
		/// <summary>
		/// SetEditVisible sets the goal, and UpdateEditAlpha moves _currEditAlpha toward it each
		/// frame.
		/// </summary>
		private float _goalEditAlpha;
		private float _currEditAlpha;

		/// <summary>
		/// Tab enabling is queued here and applied by UpdateEnabledColliders. All four flags start
		/// false, so unless SetEnabledToggles changes them, the first applied state disables every
		/// tab but Global.
		/// </summary>
		private bool    _updateEnabledQueue     = false;
		private bool    _queuedPlatoonEnabled   = false;
		private bool    _queuedFriend1Enabled   = false;
		private bool    _queuedFriend2Enabled   = false;
		private bool    _queuedFriend3Enabled   = false;

		/// <summary>
		/// Set together with _newChatType by SetWidgetToggle and consumed by UpdateChatToggle,
		/// which only runs while the panel is enabled.
		/// </summary>
		private bool    _toggleChangeQueued     = false;
		
		public  Color disabledColor = Color.black;
		public  Color chatAvailableColor = Color.gray;
		string _queuedText = string.Empty;

		private bool _chatInputEnabled = true;
		
		public float panelYBattleCountDown = 30;
		public float panelYMothership = 200;
		public float panelYGarage = 200;
		
		public enum ToggleType
		{
			Global,
			Platoon,
			Friend1,
			Friend2,
			Friend3
		}
		
		/// <summary>
		/// Maps a tab's list index, through ToggleType, to a channel; Team has no tab of its own
		/// and is shown on the Global tab.
		/// </summary>
		private static Dictionary<ToggleType, ChatType> toggleTypeToChatType;
		
		private ChatType _currentChatType;
		private ChatType _newChatType;
		
		private bool _isInPlatoon;
		
		static HUDChatWidget ()
		{
			var dictionary = new Dictionary<ToggleType, ChatType> ();
			dictionary.Add (ToggleType.Global, ChatType.Global);
			dictionary.Add (ToggleType.Platoon, ChatType.Platoon);
			dictionary.Add (ToggleType.Friend1, ChatType.Friend1);
			dictionary.Add (ToggleType.Friend2, ChatType.Friend2);
			dictionary.Add (ToggleType.Friend3, ChatType.Friend3);
			
			toggleTypeToChatType = dictionary;
		}
		
		[Inject]
		internal DriveOptions inputController
		{
			private get;
			set;
		}

		[Inject]
		internal ChatScreen display
		{
			private get;
			set;
		}

		[Inject]
		internal GameEndState gameStateClient
		{
			private get;
			set;
		}

		[Inject] 
		internal ApplicationModel friendChat
		{
			private get;
			set;
		}

		/// <summary>
		/// Base injection runs first, then a close listener is added to guiInputController. Setting
		/// _updateEnabledQueue makes the first enabled Update push the queued tab state. The view's
		/// current channel is queued so the tabs match it once the panel is enabled.
		/// </summary>
		void IDependencyAware.OnDependenciesInjected ()
		{
			OnDependenciesInjected ();
			this.guiInputController.AddCloseListener (this.UpdateIsActive);

			display.SetChatWidget (this);

			_maxMessageAge = _messageDuration;
			_updateEnabledQueue = true;
			
			view.AttachWidget (this);
			if (enabled) {
				view.RefreshMessages ();
			}

			this.SetWidgetToggle (view.GetChatType ());
		}

		/// <summary>
		/// Picks one of four states. Countdown or ended stats gives a selected multiline panel,
		/// moved only on countdown. None, Garage or BuildMode gives a visible single-line panel,
		/// moved only while WorldSwitcher.IsWorldActive. The Chat screen leaves the panel as it is,
		/// and any other screen hides it.
		/// </summary>
		void UpdateIsActive ()
		{
			if (this.ShouldBeActive ()) {
				this.SetUIPanelActive (true);
				this.EnableMultilineMode (true);
				if (!editText.isSelected) {
					editText.Select ();
				}
				this.SetSelected (true);
				
				if (guiInputController.GetActiveScreen () == GuiScreens.BattleCountdown) {
					Vector3 panelLocalPosition = this.panel.transform.localPosition;
					panelLocalPosition.y = this.panelYBattleCountDown;
					this.panel.transform.localPosition = panelLocalPosition;
				}
			} else if (guiInputController.GetActiveScreen () == GuiScreens.None ||
					guiInputController.GetActiveScreen () == GuiScreens.Garage ||
					guiInputController.GetActiveScreen () == GuiScreens.BuildMode) {
				this.SetUIPanelActive (true);
				this.EnableMultilineMode (false);
				if (WorldSwitcher.IsWorldActive) {
					Vector3 panelLocalPosition = this.panel.transform.localPosition;
					
					if (guiInputController.GetActiveScreen () == GuiScreens.Garage) {
						panelLocalPosition.y = this.panelYGarage;
					} else {
						panelLocalPosition.y = this.panelYMothership;
					}
					
					this.panel.transform.localPosition = panelLocalPosition;
				}
			} else if (guiInputController.GetActiveScreen () != GuiScreens.Chat) {
				this.SetUIPanelActive (false);
			}
		}

		/// <summary>
		/// True on the countdown, or on the stats screen once the game has ended; the stats screen
		/// mid-game doesn't count.
		/// </summary>
		private bool ShouldBeActive ()
		{
			return
				guiInputController.GetActiveScreen () == GuiScreens.BattleCountdown ||
				(guiInputController.GetActiveScreen () == GuiScreens.BattleStatsScreen && gameStateClient.GetHasEnded () == true);
		}

		internal void SetChatInputEnabled(bool enabled) {
			this._chatInputEnabled = enabled;
		}
		
		internal bool IsSelected()
		{
			return this._chatSelected;
		}
		
		internal void SetSelected(bool b)
		{
			OnSelected(b);
			this._chatSelected = b;
			this.UpdateChatModeString();
		}
		
		/// <summary>
		/// The edit text's collider is switched with the panel, so a hidden input can't be clicked.
		/// </summary>
		public void SetUIPanelActive(bool b)
		{
			this.panel.enabled = b;
			this.editText.GetComponent<Collider>().enabled = b;
		}
		
		internal void EnableMultilineMode(bool b)
		{
			this._multilineMode = b;
		}
		
		// ensure the widget is active before calling this
		internal void SetWidgetToggle(ChatType chatType)
		{
			// Only queues the switch: UpdateChatToggle applies it on a later Update while the
			// panel is enabled, and a second call before then replaces the first.
			this._toggleChangeQueued = true;
			this._newChatType = chatType;
		}

		// update friend labels
		internal void UpdateFriendLabels() {
			// Tabs 2 to 4 are Friend1 to Friend3 and take names 0 to 2, so with fewer than five
			// tabs nothing is labelled.
			if(this.toggles.Count < 5) {
				return;
			}
		
			for (int i = 0; i < 3; i ++) {
				ChatFlasher current = this.toggles[i + 2].GetComponent<ChatFlasher>();
				current.SetLabel(friendChat.GetName(i));
			} 
		}
		
		/// <summary>
		/// The cast needs toggles in ToggleType order. The Global tab never flashes, and friend
		/// labels are refreshed before a flash starts.
		/// </summary>
		internal void StartFlash(ToggleType type)
		{
			if(type == ToggleType.Global) {
				return;
			}
			
			ChatFlasher current = this.toggles[(int)type].GetComponent<ChatFlasher>();
			UpdateFriendLabels();
 
			if(current != null)
			{
				current.ShouldFlash(true);
			}
		}
		
		private void StopFlash(ToggleType type)
		{
			if(type == ToggleType.Global) {
				return;
			}
			
			ChatFlasher current = this.toggles[(int)type].GetComponent<ChatFlasher>();
			if(current != null)
			{
				current.ShouldFlash(false);
			}
		}
		
		/// <summary>
		/// Runs when a tab changes. It takes the active toggle of NGUI group 14 and ignores toggles
		/// not in the list. It then stops that tab flashing, asks the view to switch, and records
		/// the channel as current even when the view doesn't switch.
		/// </summary>
		public void WidgetToggleChanged()
		{
			UIToggle activeToggle = UIToggle.GetActiveToggle(14);
			if(activeToggle == null) { return; }
			
			int index = this.toggles.IndexOf(activeToggle);
			if(index < 0) { return; }
			
			StopFlash((ToggleType)index);
			
			ChatType chatType = toggleTypeToChatType[(ToggleType)index];
			TogglePressed(chatType);
			this._currentChatType = chatType;
		}
		
		/// <summary>
		/// _isInPlatoon updates at once for the P key. Tab state is queued only when some flag
		/// differs, so repeat calls with the same values change nothing.
		/// </summary>
		public void SetEnabledToggles(bool platoonEnabled, bool friend1Enabled, bool friend2Enabled, bool friend3Enabled)
		{
			this._isInPlatoon = platoonEnabled;
			
			if(this._queuedPlatoonEnabled != platoonEnabled 
				|| this._queuedFriend1Enabled != friend1Enabled
					|| this._queuedFriend2Enabled != friend2Enabled
						|| this._queuedFriend3Enabled != friend3Enabled) {
			    this._updateEnabledQueue    = true;
			    this._queuedPlatoonEnabled  = platoonEnabled;
			    this._queuedFriend1Enabled  = friend1Enabled;
			    this._queuedFriend2Enabled  = friend2Enabled;
			    this._queuedFriend3Enabled  = friend3Enabled;
			}
			
		}
		
		/// <summary>
		/// Ignored while a hide is pending; otherwise single-line mode opens the Chat screen and
		/// multiline mode drops the forced focus.
		/// </summary>
		public void ChatToggle() {
			if (!this._hideQueued) {
				if (!this._multilineMode) {
					this.guiInputController.SetScreenState(GuiScreens.Chat, GuiInputType.Show);			
				} else {
					this.ClearForceFocus();
				}
				return;
			}
		}

		void Start(){
			editText.value        = StringTableBase<StringTable>.Instance.GetString(_greyedTextEntryPrompt);
			editText.label.alpha  = editFadedOutAlpha;
			tabText.alpha         = editFadedOutAlpha;
			editTextBackground.alpha    = editFadedOutAlpha;
			cursorSprite.alpha          = editFadedOutAlpha;
			
			DisplayMessageLog(false);	
		}

		/// <summary>
		/// Snapping the current alpha to the goal and forcing an update skips any fade after
		/// re-enabling. The localisation hook is removed in OnDisable, so repeated enables don't
		/// stack handlers.
		/// </summary>
		void OnEnable(){
			if (view != null){
				view.RefreshMessages ();
			}
			_currEditAlpha = _goalEditAlpha;
			UpdateEditAlpha (true);
 			Localization.onLocalize += this.onLocalize;
		}
		
		void OnDisable(){
			Localization.onLocalize -= this.onLocalize;			
		}

		void onLocalize(){
			editText.value = StringTableBase<StringTable>.Instance.GetString(_greyedTextEntryPrompt);
			UpdateChatModeString();
		}

		/// <summary>
		/// The view switches only when some channel is open and the chosen one is open too;
		/// otherwise nothing happens.
		/// </summary>
		void TogglePressed(ChatType chatType){
			if(!this.view.HasChatState())
			{
				return;
			}
			
			if (this.view.CanUseChatMode(chatType))
			{
				this.view.SetChatMode(chatType);
			}
		}
		
		bool IsEditVisible(){
			return _chatSelected;
		}

		internal void AddMessage(ChatMessage2 message, bool display)
		{
			_messages.Add(message);
			DisplayMessageLog(display);
		}

       internal void SetMessages(ChatMessage2[] messages, bool display)
        {
            _messages = new List<ChatMessage2>(messages);
            DisplayMessageLog(display);

        }

        /// <summary>
        /// Each frame runs channel cycling first. Shortcut keys and the queued tab, alpha and
        /// collider updates follow only while the panel is enabled and input is allowed, and the
        /// focus queues come last.
        /// </summary>
        protected override void Update ()
		{
			base.Update ();

			// cycle to the next open channel, backwards while shift is held
			if (PlayerInput.GetInstance().GetButtonDown("F") && this.IsEditVisible()) {
				this.SelectNextChannel(!PlayerInput.GetInstance().GetKeyboardKey(KeyCode.LeftShift) && 
										!PlayerInput.GetInstance().GetKeyboardKey(KeyCode.RightShift));
			}
			
			if ( panel.enabled && this._chatInputEnabled )
			{
				// Each shortcut ticks its tab, asks the view to switch and opens the Chat screen
				// if chat isn't selected yet; the else-if chain handles one key per frame.
				if (PlayerInput.GetInstance().GetButtonUp("G")) {
					toggles[(int)ToggleType.Global].value = true;
					TogglePressed(ChatType.Global);
					
					if(!_chatSelected) {
						this.guiInputController.SetScreenState(GuiScreens.Chat, GuiInputType.Show);
					}
				}
				else if (PlayerInput.GetInstance().GetButtonUp("T")) {
					// no action for this key
				}
				else if (PlayerInput.GetInstance().GetButtonUp("P")) {
					// Platoon needs its tab enabled and platoon membership; friend keys instead
					// need enough friends, so key Two needs at least two.
					if(toggles[(int)ToggleType.Platoon].GetComponent<Collider>().enabled
						&& this._isInPlatoon) {
						toggles[(int)ToggleType.Platoon].value = true;
						TogglePressed(ChatType.Platoon);
					
						if(!_chatSelected) {
							this.guiInputController.SetScreenState(GuiScreens.Chat, GuiInputType.Show);
						}
					}
				}
				else if (PlayerInput.GetInstance().GetButtonUp("One")) {
					if(toggles[(int)ToggleType.Friend1].GetComponent<Collider>().enabled
						&& this.view.GetUnreadCount(ChatChannelBase.ChatChannelType.Friend) >= 1) {
						toggles[(int)ToggleType.Friend1].value = true;
						TogglePressed(ChatType.Friend1);
					
						if(!_chatSelected) {
							this.guiInputController.SetScreenState(GuiScreens.Chat, GuiInputType.Show);
						}
					}
				}
				else if (PlayerInput.GetInstance().GetButtonUp("Two")) {
					if(toggles[(int)ToggleType.Friend2].GetComponent<Collider>().enabled
						&& this.view.GetUnreadCount(ChatChannelBase.ChatChannelType.Friend) >= 2) {
						toggles[(int)ToggleType.Friend2].value = true;
						TogglePressed(ChatType.Friend2);
					
						if(!_chatSelected) {
							this.guiInputController.SetScreenState(GuiScreens.Chat, GuiInputType.Show);
						}
					}
				}
				else if (PlayerInput.GetInstance().GetButtonUp("Three")) {
					if(toggles[(int)ToggleType.Friend3].GetComponent<Collider>().enabled
						&& this.view.GetUnreadCount(ChatChannelBase.ChatChannelType.Friend) >= 3) {
						toggles[(int)ToggleType.Friend3].value = true;
						TogglePressed(ChatType.Friend3);
					
						if(!_chatSelected) {
							this.guiInputController.SetScreenState(GuiScreens.Chat, GuiInputType.Show);
						}
					}
				}
				
				UpdateChatToggle();
				UpdateEditAlpha();
				UpdateEnabledColliders();
			}
			
			// Hide is checked first, so a pending hide wins over a pending focus in the same
			// frame.
			if (this._hideQueued ) {
				UIInput.selection = null;
				SetEditVisible(false);
				ClearForceFocus();
				_hideQueued = false;
			} else if (this._forceFocusQueued) {
				ClearForceFocus();
				UIInput.selection = editText;
				SetEditVisible(true);
			}
		}

		internal void SelectNextChannel(bool forward = true) {
			bool openChannel = false;
			// maxChannels is the highest ChatType value if values run from zero. With six values
			// it is 5: forward from 5 wraps to 0, back from 0 wraps to 5, and at most 5 candidates
			// are tried, covering every value but the current one. If no other channel is open,
			// nothing is queued.
			uint i = 0;
			int maxChannels = Enum.GetValues(typeof(ChatType)).Length - 1;
			int currentlyToggle = (int)this._currentChatType;

			while(!openChannel && i < maxChannels) {
				if (forward) {
					currentlyToggle++;
				} else {
					currentlyToggle--;
				}
				
				// wrap
				if (currentlyToggle > maxChannels) {
					currentlyToggle = 0;
				} else if (currentlyToggle < 0) {
					currentlyToggle = maxChannels;
				}

				openChannel = this.view.CanUseChatMode((ChatType)currentlyToggle);

				++i;
			}

			// found a channel that is open, toggle it
			if (openChannel && currentlyToggle != (int)this._currentChatType) {
				this.SetWidgetToggle((ChatType)currentlyToggle);
			}
		}

		protected override bool ShouldShowTabPrefix()
		{
			return base.ShouldShowTabPrefix() && _chatSelected;
		}

		/// <summary>
		/// Team and Global share the Global tab, so switching between them can't show on the tab
		/// and the view is re-marked by hand. An unlisted ChatType throws.
		/// </summary>
		void UpdateChatToggle() {
			if (!panel.enabled) { return; }
			
			if (this._toggleChangeQueued) {
				ToggleType toggleType = ToggleType.Global;
				
				switch(this._newChatType) { 
				case ChatType.Friend1:
					toggleType = ToggleType.Friend1;
					break;
				case ChatType.Friend2:
					toggleType = ToggleType.Friend2;
					break;
				case ChatType.Friend3:
					toggleType = ToggleType.Friend3;
					break;
				case ChatType.Global:
				{
				   // a bit of a hack here, team chat key is same as global chat toggle
    			   // ensure correct channel gets set. 
    			   if (_currentChatType == ChatType.Team) {
    			       this.view.SetChatMode(ChatType.Global);
    			   }
    			   toggleType = ToggleType.Global;
					break;
				}
				case ChatType.Team:
				{
				    // a bit of a hack here, team chat key is same as global chat toggle
				    // ensure correct channel gets set. 
				    if (_currentChatType == ChatType.Global) {
				        this.view.SetChatMode(ChatType.Team);
				    }
				    toggleType = ToggleType.Global;
					break;
				}
				case ChatType.Platoon:
					toggleType = ToggleType.Platoon;
					break;
				default:
					throw new System.Exception("Unknown Chat Type for Chat Widget");
				}
				
				this.toggles[(int)toggleType].value = true;
				
				ChatFlasher current = this.toggles[(int)toggleType].GetComponent<ChatFlasher>();
				if(current != null)
				{
					current.ShouldFlash(false);
				}

				this._toggleChangeQueued = false;
				this._currentChatType = this._newChatType;
			}
			
			// Return and Escape are read only when no input is selected or the selected one has no
			// submit handlers, which leaves Return to inputs that handle submit themselves.
			if ((UIInput.selection == null) || 
				(UIInput.selection != null && UIInput.selection.onSubmit.Count == 0)) {
				if (PlayerInput.GetInstance().GetButtonDown("Return")) {
					if (editText.isSelected) {
						string text         = editText.value;
						ProcessEditText(text);
						editText.Deselect();
					} else {
						editText.Select();
					}
				} else if (PlayerInput.GetInstance().GetButtonDown("Escape") && 
							editText.isSelected) {
					CancelInput();
				}
			}
		}

		/// <summary>
		/// The text waits until SetEditVisible(true) puts it in the edit line; a user name pilot
		/// becomes "/p pilot ".
		/// </summary>
		internal void StartSendPrivateMessage(string userName) {
			editText.Select ();
			this._queuedText = string.Format ("/p {0} ", userName);
		}

		/// <summary>
		/// Moves 2 alpha units per second and clamps at the goal: at 60 fps a step is about 0.033,
		/// so 0.4 to 1.0 takes 0.3 seconds. With force and no delta, the else branch dips and
		/// clamps back, rewriting the sprites at the goal alpha.
		/// </summary>
		void UpdateEditAlpha(bool force=false){
			float delta = _goalEditAlpha - _currEditAlpha;
			if( (delta != 0) || (force) )
			{
				float newAlpha = _currEditAlpha;
				if( delta > 0 ){
					newAlpha += ( 2.0f * Time.deltaTime );
					if( newAlpha > _goalEditAlpha ){
						newAlpha = _goalEditAlpha;
					}
				}
				else{
					newAlpha -= ( 2.0f * Time.deltaTime );
					if( newAlpha < _goalEditAlpha ){
						newAlpha = _goalEditAlpha;
					}
				}
				
				tabText.alpha       = newAlpha;
				editTextBackground.alpha  = newAlpha;
				cursorSprite.alpha        = newAlpha;
				_currEditAlpha            = newAlpha;
			}
		}
		
		/// <summary>
		/// Applies queued tab state only once five tabs exist, setting colour and collider; a
		/// disabled collider also blocks that tab's shortcut in Update. With fewer tabs the request
		/// stays queued.
		/// </summary>
		void UpdateEnabledColliders(){
			if( (_updateEnabledQueue) && (this.toggles.Count >= 5) )
			{
				_updateEnabledQueue = false;
				
				ChatFlasher current = this.toggles[(int)ToggleType.Platoon].GetComponent<ChatFlasher>();

				current.SetNormalColor(_queuedPlatoonEnabled ? chatAvailableColor : disabledColor);
				toggles[(int)ToggleType.Platoon].GetComponent<Collider>().enabled = _queuedPlatoonEnabled;
				
				current = this.toggles[(int)ToggleType.Friend1].GetComponent<ChatFlasher>();

				current.SetNormalColor(_queuedFriend1Enabled ? chatAvailableColor : disabledColor);
				toggles[(int)ToggleType.Friend1].GetComponent<Collider>().enabled = _queuedFriend1Enabled;
				
				current = this.toggles[(int)ToggleType.Friend2].GetComponent<ChatFlasher>();

				current.SetNormalColor(_queuedFriend2Enabled ? chatAvailableColor : disabledColor);
				toggles[(int)ToggleType.Friend2].GetComponent<Collider>().enabled = _queuedFriend2Enabled;
				
				current = this.toggles[(int)ToggleType.Friend3].GetComponent<ChatFlasher>();

				current.SetNormalColor(_queuedFriend3Enabled ? chatAvailableColor : disabledColor);
				toggles[(int)ToggleType.Friend3].GetComponent<Collider>().enabled = _queuedFriend3Enabled;
				
				UpdateFriendLabels();
			}
		}
		
		public void OnSelected(bool selected){
			if( selected ){
				this.ForceFocus();
			}
			else{
				_hideQueued = true;
			}
		}

		/// <summary>
		/// In single-line mode, sending also closes chat, returning to the None screen with the top
		/// bar suppressed.
		/// </summary>
		protected override void ProcessEditText (string text)
		{
			base.ProcessEditText (text);
			
			if(!this._multilineMode) {
				this.guiInputController.SetSuppressTopBar(true);
				this.guiInputController.SetScreenState(GuiScreens.None, GuiInputType.Hide);
			}
		}
		
		/// <summary>
		/// The edit label jumps straight to the goal alpha while the other parts fade. Queued text
		/// is used on show and cleared either way, and driving input is off while the edit line is
		/// visible.
		/// </summary>
		void SetEditVisible(bool bVisible){
			this._goalEditAlpha         = bVisible ? 1.0f : editFadedOutAlpha;
			this.editText.value         = bVisible ? _queuedText : StringTableBase<StringTable>.Instance.GetString(_greyedTextEntryPrompt);
			this.editText.label.alpha   = this._goalEditAlpha;
			this._queuedText            = string.Empty;
			this.inputController.IsEnabled = !bVisible;
		}	
	}
