/*
 * The drop-down list of a controls-screen row that binds one action to a mouse or joypad element
 * picked by name; a choice reports the row's group, entry, device and the element's name.
 */
using System;
using Svelto.DataStructures;
using UnityEngine;

public class InputAssignmentListBox : MonoBehaviour
{
	public UIPopupList list;

	private int _groupId;
	private int _elementIdentifier;
	private InputAssignmentButton.InputType _inputType;
	private Action<int, int, InputAssignmentButton.InputType, string> _onChosen;

	public void Init(int groupId, int elementIdentifier, InputAssignmentButton.InputType inputType, FasterList<string> elementNames, Action<int, int, InputAssignmentButton.InputType, string> onChosen)
	{
		_onChosen = null;
		list.items.Clear();
		for (int i = 0; i < elementNames.Count; i++)
		{
			list.items.Add(elementNames[i]);
		}
		list.value = null;
		_groupId = groupId;
		_elementIdentifier = elementIdentifier;
		_inputType = inputType;
		_onChosen = onChosen;
		list.onChange.Clear();
		EventDelegate.Add(list.onChange, OnChosen);
	}

	private void OnChosen()
	{
		if (_onChosen != null && !string.IsNullOrEmpty(list.value))
		{
			_onChosen(_groupId, _elementIdentifier, _inputType, list.value);
		}
	}
}
