/*
 * The controls screen's view: one row per rebindable entry, built from a row template, and the
 * press-any-key prompt shown while a new key is awaited. It registers with the controls remap
 * screen once injected. The restore-defaults button runs the handler given on Show. The controls
 * button's click opens the screen through the screen manager.
 */
using System;
using System.Collections.Generic;
using Svelto.DataStructures;
using Svelto.IoC;
using UnityEngine;

internal sealed class ControlsScreen : MonoBehaviour, IDependencyAware
{
	[Inject]
	internal ControlsRemapScreen controller { private get; set; }

	[Inject]
	internal GuiScreenManager screenManager { private get; set; }

	public InputAssignmentRow rowTemplate;
	public GameObject pressAnyKeyDialog;
	public UIButton restoreDefaultsButton;

	private readonly List<InputAssignmentRow> _rows = new List<InputAssignmentRow>();
	private Action<int, int, InputAssignmentButton.InputType> _onBindingPressed;
	private Action<int, int, InputAssignmentButton.InputType, string> _onElementChosen;
	private Action _onRestoreDefaults;

	void IDependencyAware.OnDependenciesInjected()
	{
		controller.Screen = this;
		EventDelegate.Add(restoreDefaultsButton.onClick, OnRestoreDefaults);
		rowTemplate.gameObject.SetActive(false);
		base.gameObject.SetActive(false);
	}

	public void Open()
	{
		screenManager.SetScreenState(GuiScreens.ControlsScreen, GuiInputType.Show);
	}

	public void Show(Action<int, int, InputAssignmentButton.InputType> onBindingPressed, Action<int, int, InputAssignmentButton.InputType, string> onElementChosen, Action onRestoreDefaults)
	{
		_onBindingPressed = onBindingPressed;
		_onElementChosen = onElementChosen;
		_onRestoreDefaults = onRestoreDefaults;
		base.gameObject.SetActive(true);
	}

	public void Hide()
	{
		base.gameObject.SetActive(false);
	}

	public bool IsActive()
	{
		return base.gameObject.activeSelf;
	}

	public void SetPressAnyKeyDialogActive(bool active)
	{
		pressAnyKeyDialog.SetActive(active);
	}

	/// <summary>
	/// Axis entries offer axis elements in their lists, button entries offer buttons.
	/// </summary>
	public void Populate(Dictionary<int, ButtonActionMap> buttonActionMaps, FasterList<string> mouseButtons, FasterList<string> joystickAxes, FasterList<string> joystickButtons, FasterList<string> mouseAxes)
	{
		for (int i = 0; i < _rows.Count; i++)
		{
			UnityEngine.Object.Destroy(_rows[i].gameObject);
		}
		_rows.Clear();
		foreach (KeyValuePair<int, ButtonActionMap> group in buttonActionMaps)
		{
			foreach (KeyValuePair<int, ButtonReassignData> entry in group.Value.map)
			{
				InputAssignmentRow row = (InputAssignmentRow)UnityEngine.Object.Instantiate(rowTemplate);
				row.transform.SetParent(rowTemplate.transform.parent, false);
				row.gameObject.SetActive(true);
				row.actionName.text = entry.Value.ActionName();
				bool isAxis = entry.Value.IsAxis();
				row.keyboard.Init(group.Key, entry.Key, InputAssignmentButton.InputType.Keyboard, _onBindingPressed);
				row.keyboard.label.text = entry.Value.ElementName();
				row.mouseAxis.Init(group.Key, entry.Key, InputAssignmentButton.InputType.Mouse, isAxis ? mouseAxes : mouseButtons, _onElementChosen);
				row.joypadAxis.Init(group.Key, entry.Key, InputAssignmentButton.InputType.Joypad, isAxis ? joystickAxes : joystickButtons, _onElementChosen);
				_rows.Add(row);
			}
		}
	}

	private void OnRestoreDefaults()
	{
		if (_onRestoreDefaults != null)
		{
			_onRestoreDefaults();
		}
	}
}
