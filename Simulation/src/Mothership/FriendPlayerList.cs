using System;
using System.Collections.Generic;

namespace Mothership
{
	/// <summary>
	/// The rows of the friend list, drawn with their menus (PlayerPopupList). Each row holds the friend's name and
	/// the popup buttons (id to text) that hand the name and the button id to the row's callback.
	/// </summary>
	public sealed class FriendPlayerList : PlayerPopupList
	{
		private readonly List<Row> rows = new List<Row>();

		public void ClearList()
		{
			rows.Clear();
			ClearRows();
		}

		internal void AddPlayer(string name, bool isOnline, FriendInviteStatus status, Dictionary<string, string> commands, Action<string, string> onItemClicked)
		{
			Row row = new Row(name, commands);
			rows.Add(row);
			DrawRow(name, () => row.commands, onItemClicked);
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
		/// The scene's list has no scroll area to fit to its rows.
		/// </summary>
		public void UpdateMoverSize()
		{
		}

		private sealed class Row
		{
			public Row(string name, Dictionary<string, string> commands)
			{
				this.name = name;
				this.commands = commands;
			}

			public readonly string name;

			public Dictionary<string, string> commands;
		}
	}
}
