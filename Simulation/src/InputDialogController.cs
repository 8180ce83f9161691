/// <summary>
/// Opens and closes a text-input dialog and tracks whether it is shown. Open wires the OK and
/// Cancel buttons to the callbacks of the given InputDialogData.
/// </summary>
public sealed class InputDialogController
{
	private readonly InputDialog _dialog;

	private bool _isOpen;

	public bool IsOpen
	{
		get
		{
			return _isOpen;
		}
	}

	private void SetIsOpen(bool isOpen)
	{
		_isOpen = isOpen;
	}

	public InputDialogController(InputDialog dialog)
	{
		_dialog = dialog;
	}

	public void Open(InputDialogData data)
	{
		// OK passes the input field's current value, or null if the dialog has no input field.
		_dialog.OkButton.OnClicked = delegate
		{
			if (_dialog.Input != null)
			{
				data.OnOkClicked(_dialog.Input.value);
			}
			else
			{
				data.OnOkClicked(null);
			}
		};
		// Each Open replaces the previous callbacks, and Close leaves them assigned.
		_dialog.CancelButton.OnClicked = data.OnCancelClicked;
		_dialog.GraphicHolder.SetActive(true);
		SetIsOpen(true);
	}

	public void Close()
	{
		_dialog.GraphicHolder.SetActive(false);
		SetIsOpen(false);
	}
}
