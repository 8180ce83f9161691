/// <summary>
/// The chat presenter's lines of its own (command output, errors, sent whispers) and the hooks
/// that subclasses extend.
/// </summary>
internal abstract partial class ChatPresenterBase
{
    /// <summary>
    /// Adds a system line to the current channel, so it is kept in its history; with no channel it
    /// is only shown.
    /// </summary>
    internal void ShowMessage(string text)
    {
        LocalizedLabel line = new LocalizedLabel(text);
        if (currentChannel != null)
        {
            currentChannel.AddSystemMessage(line);
        }
        else
        {
            DisplayMessage(line);
        }
    }

    /// <summary>
    /// A whisper the server accepted is added to the current channel like any line said there.
    /// </summary>
    internal void AddSentWhisper(LocalizedTextItem whisper)
    {
        if (currentChannel != null)
        {
            currentChannel.AddChatMessage(whisper);
        }
        else
        {
            DisplayMessage(whisper);
        }
    }

    protected virtual void __n856631e17921defc639dd5e0()
    {
    }

    protected virtual void OnDeactivate()
    {
    }

    /// <summary>
    /// Chat is connected again after a disconnect: the disconnect handler goes back in place of
    /// this one and the presenter picks its channel again.
    /// </summary>
    private void OnChatReconnected()
    {
        serviceClient.RemoveConnectListener(OnChatReconnected);
        serviceClient.AddDisconnectListener(OnChatDisconnected);
        OnReady();
    }
}
