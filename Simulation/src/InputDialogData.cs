/*
 * Holds an input dialog's callbacks, where OK receives the entered text.
 */
using System;

public sealed class InputDialogData
{
	public Action OnCancelClicked;

	public Action<string> OnOkClicked;

	public InputDialogData()
	{
		OnCancelClicked = delegate
		{
		};
		OnOkClicked = delegate
		{
		};
	}

	public InputDialogData(Action<string> okAction, Action cancelAction)
	{
		OnCancelClicked = delegate
		{
		};
		OnOkClicked = delegate
		{
		};
		// The arguments overwrite the no-op defaults, so a null argument leaves that callback
		// null.
		OnOkClicked = okAction;
		OnCancelClicked = cancelAction;
	}
}
