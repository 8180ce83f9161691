using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The member rows of the squad panel. Each row holds the player, the player's queue status,
/// whether the player leads the squad, and the popup buttons (id to string-table key) that hand
/// the player and the button id to the row's callback.
/// </summary>
public sealed class PlatoonPlayerList : MonoBehaviour
{
	private readonly List<Row> rows = new List<Row>();

	public void ClearList()
	{
		rows.Clear();
	}

	internal void AddPlayer(string playerId, QueueSlot.QueueStatus status, bool isLeader, Dictionary<string, string> commands, Action<string, string> onItemClicked)
	{
		rows.Add(new Row(playerId, status, isLeader, commands, onItemClicked));
	}

	private sealed class Row
	{
		public Row(string playerId, QueueSlot.QueueStatus status, bool isLeader, Dictionary<string, string> commands, Action<string, string> onItemClicked)
		{
			this.playerId = playerId;
			this.status = status;
			this.isLeader = isLeader;
			this.commands = commands;
			this.onItemClicked = onItemClicked;
		}

		public readonly string playerId;

		public readonly QueueSlot.QueueStatus status;

		public readonly bool isLeader;

		public readonly Dictionary<string, string> commands;

		public readonly Action<string, string> onItemClicked;
	}
}
