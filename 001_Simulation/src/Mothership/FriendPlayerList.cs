using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mothership
{
	/// <summary>
	/// The rows of the friend list. Each row holds the friend's name, whether the friend is online,
	/// the friend's invite status and the popup buttons (id to string-table key) that hand the name
	/// and the button id to the row's callback.
	/// </summary>
	public sealed class FriendPlayerList : MonoBehaviour
	{
		private readonly List<Row> rows = new List<Row>();

		public void ClearList()
		{
			rows.Clear();
		}

		internal void AddPlayer(string name, bool isOnline, FriendInviteStatus status, Dictionary<string, string> commands, Action<string, string> onItemClicked)
		{
			rows.Add(new Row(name, isOnline, status, commands, onItemClicked));
		}

		/// <summary>
		/// Replaces the popup buttons of the row with the given name.
		/// </summary>
		public void UpdateCommands(string name, Dictionary<string, string> commands)
		{
			foreach (Row row in rows)
			{
				if (row.name == name)
				{
					row.commands = commands;
				}
			}
		}

		/// <summary>
		/// The rows are held, not drawn, so there is no scroll area to fit to them.
		/// </summary>
		public void UpdateMoverSize()
		{
		}

		private sealed class Row
		{
			public Row(string name, bool isOnline, FriendInviteStatus status, Dictionary<string, string> commands, Action<string, string> onItemClicked)
			{
				this.name = name;
				this.isOnline = isOnline;
				this.status = status;
				this.commands = commands;
				this.onItemClicked = onItemClicked;
			}

			public readonly string name;

			public readonly bool isOnline;

			public readonly FriendInviteStatus status;

			public Dictionary<string, string> commands;

			public readonly Action<string, string> onItemClicked;
		}
	}
}
