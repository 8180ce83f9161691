/*
 * Base widget for the chat display. It keeps received messages, writes the newest into a stack of
 * labels, fades them by age each Update and sizes a background behind them. It also builds the
 * chat-mode text in tabText. OnDependenciesInjected must run first, because it records the label
 * layout, toggles the GameObject and sets the mode text. Typed text goes through ProcessEditText,
 * which either sends through the presenter or shows the flood warning in the channel name.
 * ForceFocus raises a flag one frame later for subclasses, and ClearForceFocus lowers it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Svelto.IoC;
using UnityEngine;

public abstract class ChatWidget : MonoBehaviour
{
    #region Injections

    [Inject]
    internal RemoteSettings chatSettings { private get; set; }

    [Inject]
    internal ChatPresenter view { get; set; }

    [Inject]
    internal GuiScreenManager guiInputController { get; set; }

    #endregion

    #region Protected Attributes

    /// <summary>
    /// Index 0 is the bottom line and holds the newest message; higher indices stack upward with
    /// older ones.
    /// </summary>
    public UILabel[] serverText;
    public UILabel tabText;
    public ChatInput editText;
    public UISprite serverTextBackground;
    public UIPanel panel;

    protected bool _hideQueued;
    protected bool _multilineMode;

    /// <summary>
    /// Set to float.MaxValue in the constructor, so no message fades until a subclass lowers it.
    /// </summary>
    protected float _maxMessageAge; // In seconds.

    protected bool _chatSelected;
    protected bool _chatEnabled;

    protected bool mouseWasLocked;

    protected bool _forceFocusQueued { get; private set; }

    #endregion

    #region Constants

    private const string _chatRoomTypeStringPrefix = "[TAB] ";
    private const float _messageFadeTime = 0.5f;
    /// <summary>
    /// Scales how much alpha a fading line loses on each update.
    /// </summary>
    private const float _serverTextTopLineAlpha = 0.3f;

    #endregion

    #region Attributes 

    internal List<ChatMessage2> _messages;
    /// <summary>
    /// Filled in OnDependenciesInjected and shown by DisplayFloodWarning.
    /// </summary>
    internal string floodWarningMessage;

    /// <summary>
    /// Maps each room type to its string-table id; Local and System share the same id.
    /// </summary>
    private Dictionary<ChatRoomType, string> _chatRoomTypeStrings;
    private float _labelStartY;
    private float _borderY;

    #endregion

    #region Constructor
    
    protected ChatWidget()
    {
        _maxMessageAge = float.MaxValue;
        _messages = new List<ChatMessage2>();
        _chatRoomTypeStrings = new Dictionary<ChatRoomType, string> {
            { ChatRoomType.Say, StringTableIds.tvid_chatTypeSay },
            { ChatRoomType.Local, StringTableIds.tvid_chatTypeVoice },
            { ChatRoomType.Team, StringTableIds.tvid_chatTypeTeam },
            { ChatRoomType.Whisper, StringTableIds.tvid_chatTypeWhisper },
            { ChatRoomType.System, StringTableIds.tvid_chatTypeVoice },
        };
    }

    #endregion

    /// <summary>
    /// Empties and deselects the input. Unless the battle countdown screen is active, it also
    /// suppresses the top bar and sets the screen state to none.
    /// </summary>
    public void CancelInput()
    {
        editText.value = string.Empty;
        editText.Deselect();

        if (guiInputController.GetActiveScreen() != GuiScreens.BattleCountdown)
        {
            guiInputController.SetSuppressTopBar(true);
            guiInputController.SetScreenState(GuiScreens.None, GuiInputType.Hide);
        }
    }

    #region Private

    /// <summary>
    /// Order matters: SetChatEnabled calls UpdateChatModeString, which needs view and chatSettings,
    /// and the layout values read here are used by every later Update.
    /// </summary>
    protected void OnDependenciesInjected ()
    {
        floodWarningMessage = StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700099129));
        SetChatEnabled (chatSettings.IsEnabled ());

        // _labelStartY is read only when there is at least one label; otherwise it stays 0.
        if (serverText.Length > 0)
        {
            _labelStartY = serverText[0].transform.localPosition.y;
        }

        if (serverTextBackground != null)
        { 
            // The gap between the first label and the background, later added above and below the
            // text. Example: a label at y 10 and a background at 4 give 6.
            _borderY = _labelStartY - serverTextBackground.transform.localPosition.y;
        }

        UpdateChatModeString();
    }

    protected void ForceFocus ()
    {
        // The flag is set on the next frame, not now, through the RunNextFrame coroutine.
        StartCoroutine (RunNextFrame (() => { _forceFocusQueued = true; } ));
    }

    protected void ClearForceFocus ()
    {
        _forceFocusQueued = false;
    }

    /// <summary>
    /// Empty text does nothing. Non-empty text always clears the box, whether it was sent or the
    /// flood warning was shown.
    /// </summary>
    protected virtual void ProcessEditText(string editText)
    {
        if (editText.Length > 0)
        {
            if (ChatPermissions.IsSendMessageAllowed())
            {
                ProcessValidatedEditText(editText);
            }
            else
            {
                DisplayFloodWarning();
            }

            this.editText.value = string.Empty;
        }
    }

    /// <summary>
    /// Label i gets _messages[Count-1-i] and is placed at a running y that starts at _labelStartY
    /// and grows by each printed height. Example: with 5 messages and 3 labels, the labels show
    /// messages 4, 3 and 2. Unused labels are blanked, and with no messages every label is blanked.
    /// </summary>
    protected void DisplayMessageLog (bool drawRectangle)
    {
        float yPos = _labelStartY;

        var i = 0;

        if(_messages.Count > 0)
        {
            for (; i < serverText.Length; ++i)
            {
                if (i >= _messages.Count)
                {
                    break;
                }

                ChatMessage2 message = _messages[(_messages.Count - (i + 1))];
                string text = message.Describe(drawRectangle);

                UILabel label = serverText [i];

                Vector3 pos = label.transform.localPosition;
                pos.y = yPos;
                label.transform.localPosition = pos;

                label.text = text;
                yPos += label.printedSize.y;
            }
        }

        const string emptyString = ""; 

        for (; i < serverText.Length; ++i)
        {
            serverText[i].text = emptyString;
        }
    }

    protected virtual void Update()
    {
        UpdateMessageAlpha();
    }

    /// <summary>
    /// By default, the prefix shows when more than one message is unread or team chat is usable.
    /// </summary>
    protected virtual bool ShouldShowTabPrefix()
    {
        return view.GetUnreadCount() > 1 || view.CanUseChatMode(ChatType.Team);
    }
    
    /// <summary>
    /// When sending is possible, the text is one fixed string. When input is closed, it is another.
    /// When input is open, it is the room label plus an unread-dependent suffix and an optional tab
    /// prefix. Without a view, tabText is left untouched.
    /// </summary>
    internal void UpdateChatModeString()
    {
        string s = string.Empty;
        
        if (view != null)
        {
            ChatRoomType roomType = view.GetCurrentChannel();

            var showTabMessage = chatSettings.GetVersion();
            
            if (view.CanSendMessages())
            {
                s = StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700099266));
            }
            else if (view.IsInputOpen() == false)
            {
                s = StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700099286));
            }
            else
            {
                // The special Say text is used only when the settings' GetVersion value equals one
                // fixed lookup value.
                if ((roomType == ChatRoomType.Say) && (showTabMessage == ResourceStrings.Lookup(-700099581)))
                {    
                    if (view.GetUnreadCount() == 0)
                    {
                        s = StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700099266));
                    }
                    else
                    {
                        s = chatSettings.GetLocalizedValue(showTabMessage);  
                    }
                }
                else
                {
                    if (_chatRoomTypeStrings.ContainsKey(roomType))
                    {
                        s = StringTableBase<StringTable>.Instance.GetString(_chatRoomTypeStrings [roomType]);  
                    }
                    else
                    {
                        s = StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700099325));
                    }
                    if (view.GetUnreadCount() == 0)
                    {
                        // With nothing unread, appends the same string used in the first branch,
                        // wrapped between two lookup strings.
                        s += ResourceStrings.Lookup(-700103305) + StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700099266)) + ResourceStrings.Lookup(-700103300);
                    }
                    else if (roomType == ChatRoomType.Say)
                    {
                        var currentTypeString = chatSettings.GetLocalizedValue(showTabMessage);
                        // An empty localized value adds no suffix.
                        if (currentTypeString.Length > 0)
                            s = s + ResourceStrings.Lookup(-700103305) + currentTypeString + ResourceStrings.Lookup(-700103300);
                    }
                }

                // The prefix applies only in the input-open branch.
                if (ShouldShowTabPrefix())
                {
                    s = ResourceStrings.Lookup(-700099208) + s;
                }
            }

            tabText.text = s;
        }
    }

    internal void SetChatEnabled(bool enabled)
    {
        _chatEnabled = enabled;

        // Disabling deactivates the whole GameObject, so Update stops fading until chat is enabled
        // again.
        gameObject.SetActive(enabled);

        UpdateChatModeString();
    }

    internal bool IsChatEnabled()
    {
        return _chatEnabled;
    }

    #endregion

    #region Unity Lifecycle

    private void OnDestroy()
    {
        // The check skips detaching when injection never set a view.
        if (view != null)
        {
            view.DetachWidget();
        }
    }

    #endregion

    #region Coroutines

    /// <summary>
    /// Waits one frame, then runs the action.
    /// </summary>
    private IEnumerator RunNextFrame(Action action)
    {
        yield return null;

        action();
    }

    #endregion

    private void ProcessValidatedEditText(string editText)
    {
        view.SendChatMessage(editText);
    }

    private void DisplayFloodWarning()
    {
        view.SetChannelName(floodWarningMessage);
    }

    #region Private Methods

    /// <summary>
    /// Walks the labels from newest to oldest. A line stays at full alpha and counts toward the
    /// height when chat is selected or the message is younger than the fade start. Otherwise the
    /// line loses (age past the fade start ÷ 0.5) × 0.3 alpha this frame, and its height counts
    /// only while its alpha stays above 0. Example: 0.25 s past the fade start removes 0.15 on that
    /// frame.
    /// </summary>
    private void UpdateMessageAlpha()
    {
        int i;

        float messageFadeStart = _maxMessageAge - _messageFadeTime;

        float drawY = _labelStartY;

        for (i = 0; i < serverText.Length; ++i)
        {
            UILabel label = serverText [i];

            if(i > (_messages.Count - 1))
            {
                break;
            }

            ChatMessage2 message = _messages[(_messages.Count - 1 - i)];
            float messageAge = Time.time - message.creationTime;

            if (_chatSelected || messageAge <= messageFadeStart)
            {
                label.alpha = 1.0f;

                drawY += label.printedSize.y;
            }
            else
            {
                float fadeAge = messageAge - messageFadeStart;
                float alpha = (fadeAge / _messageFadeTime);
                alpha *= _serverTextTopLineAlpha;

                label.alpha -= (alpha);
                
                if (label.alpha > 0.0f)
                {
                    drawY += label.printedSize.y;
                }
            }
        }

        if (serverTextBackground != null)
        {
            // Width is kept as drawn. Height is the counted text height plus 2 × _borderY, but
            // never less than border.z + border.w. Example: text 40 and a border gap of 6 give 52.
            float messageHeight = drawY - _labelStartY;
            int backgroundWidth = (int)(serverTextBackground.drawingDimensions.z - serverTextBackground.drawingDimensions.x);
            int backgroundHeight = (int)(messageHeight + _borderY * 2);
            if (backgroundHeight < (serverTextBackground.border.z + serverTextBackground.border.w))
            {
                backgroundHeight = (int)(serverTextBackground.border.z + serverTextBackground.border.w);
            }

            serverTextBackground.SetDimensions(backgroundWidth, backgroundHeight);
        }
    }

    /// <summary>
    /// Scales each channel from 0..1 to 0..255, rounds it and formats it with a looked-up format
    /// string. Alpha is left out.
    /// </summary>
    private string ColorToHexString(Color color)
    {
        var hex = new System.Text.StringBuilder();
        hex.Append(Mathf.RoundToInt(color.r * 255f).ToString(ResourceStrings.Lookup(-700099219)));
        hex.Append(Mathf.RoundToInt(color.g * 255f).ToString(ResourceStrings.Lookup(-700099219)));
        hex.Append(Mathf.RoundToInt(color.b * 255f).ToString(ResourceStrings.Lookup(-700099219)));
        return hex.ToString();
    }

    /// <summary>
    /// Needs exactly six characters, read as three hex pairs. Example: "FF8000" gives r 1, g about
    /// 0.502, b 0. Alpha is never changed. The colour is written only after all three pairs parse,
    /// so on failure newColor is untouched and the result is false.
    /// </summary>
    private bool TryParseRgbColorString(string hexString, ref Color newColor)
    {
        bool success = false;

        if (hexString.Length == 6)
        { 
            uint r = 0;
            uint g = 0;
            uint b = 0;

            string r_string = hexString.Substring(0, 2);
            string g_string = hexString.Substring(2, 2);
            string b_string = hexString.Substring(4, 2);

            if (uint.TryParse(r_string, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out r)
                && uint.TryParse(g_string, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out g)
                && uint.TryParse(b_string, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out b)
                && r <= 255 && g <= 255 && b <= 255)
            {
                newColor.r = (r / 255f);
                newColor.g = (g / 255f);
                newColor.b = (b / 255f);
                success = true;
            }
        }

        return success; 
    }

    #endregion
}
