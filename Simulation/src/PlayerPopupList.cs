using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list of players drawn as rows: each row is a copy of the row template, named after its player and showing the
/// player's name. A row's click opens the list's menu on it, with an item for each of the row's popup buttons (a copy
/// of the item template, named after the button's id and showing its text); an item's click closes the menu and hands
/// the player and the button's id to the row's callback.
/// </summary>
public abstract class PlayerPopupList : MonoBehaviour
{
	/// <summary>A row: its button, with the label of the player's name.</summary>
	public UIButton rowTemplate;

	/// <summary>The menu a row's click opens, hidden until then.</summary>
	public GameObject menu;

	/// <summary>An item of the menu: its button, with the label of its text.</summary>
	public UIButton menuItemTemplate;

	private readonly List<GameObject> _rows = new List<GameObject>();

	private readonly List<GameObject> _items = new List<GameObject>();

	/// <summary>
	/// Draws the player's row; its popup buttons (id to text) are read when its menu opens.
	/// </summary>
	protected void DrawRow(string player, Func<Dictionary<string, string>> commands, Action<string, string> onItemClicked)
	{
		GameObject row = Copy(rowTemplate, transform, player, player);
		EventDelegate.Add(row.GetComponent<UIButton>().onClick, () => OpenMenu(player, commands(), onItemClicked));
		_rows.Add(row);
	}

	protected void ClearRows()
	{
		CloseMenu();
		DestroyAll(_rows);
	}

	private void OpenMenu(string player, Dictionary<string, string> commands, Action<string, string> onItemClicked)
	{
		CloseMenu();
		foreach (KeyValuePair<string, string> command in commands)
		{
			string id = command.Key;
			GameObject item = Copy(menuItemTemplate, menu.transform, id, command.Value);
			EventDelegate.Add(item.GetComponent<UIButton>().onClick, () =>
			{
				CloseMenu();
				onItemClicked(player, id);
			});
			_items.Add(item);
		}
		menu.SetActive(true);
	}

	private void CloseMenu()
	{
		menu.SetActive(false);
		DestroyAll(_items);
	}

	private static GameObject Copy(UIButton template, Transform parent, string name, string text)
	{
		GameObject copy = UnityEngine.Object.Instantiate(template.gameObject);
		copy.name = name;
		copy.transform.SetParent(parent, false);
		copy.GetComponent<UILabel>().text = text;
		copy.SetActive(true);
		return copy;
	}

	/// <summary>
	/// The copies are hidden at once, so that they are no longer shown, and destroyed at the frame's end.
	/// </summary>
	private static void DestroyAll(List<GameObject> copies)
	{
		foreach (GameObject copy in copies)
		{
			copy.SetActive(false);
			UnityEngine.Object.Destroy(copy);
		}
		copies.Clear();
	}
}
