using UnityEngine;

/// <summary>
/// A row of checkboxes of which one at most is ticked; the current box is the index of the
/// ticked one, or -1 when none is.
/// </summary>
public sealed class UIToggleCheckboxGroup : MonoBehaviour
{
	public UIToggle[] checkboxes;

	public int GetCurrentBox()
	{
		for (int i = 0; i < checkboxes.Length; i++)
		{
			if (checkboxes[i] != null && checkboxes[i].value)
			{
				return i;
			}
		}
		return -1;
	}
}
