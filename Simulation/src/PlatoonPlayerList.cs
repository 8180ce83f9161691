using System;
using System.Collections.Generic;

/// <summary>
/// The member rows of the squad panel, drawn with their menus (PlayerPopupList). Each row holds the player and the
/// popup buttons (id to string-table key, shown as the key's text) that hand the player and the button id to the
/// row's callback.
/// </summary>
public sealed class PlatoonPlayerList : PlayerPopupList
{
	public void ClearList()
	{
		ClearRows();
	}

	internal void AddPlayer(string playerId, QueueSlot.QueueStatus status, bool isLeader, Dictionary<string, string> commands, Action<string, string> onItemClicked)
	{
		Dictionary<string, string> texts = new Dictionary<string, string>();
		foreach (KeyValuePair<string, string> command in commands)
		{
			texts.Add(command.Key, StringTableBase<StringTable>.Instance.GetString(command.Value));
		}
		DrawRow(playerId, () => texts, onItemClicked);
	}
}
