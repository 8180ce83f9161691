/*
 * Unity view of a dialogue that asks for a line of text: its input, message label, toggle and OK
 * and Cancel buttons. Opening and closing are left to InputDialogController, built when the view
 * wakes.
 */
using UnityEngine;

public sealed class InputDialog : MonoBehaviour
{
	public UIInput Input;
	public UILabel Message;
	public UIToggle Toggle;
	public InputDialogButton OkButton;
	public InputDialogButton CancelButton;
	public GameObject GraphicHolder;

	private InputDialogController _controller;

	void Awake()
	{
		_controller = new InputDialogController(this);
	}

	public void Open(InputDialogData data)
	{
		_controller.Open(data);
	}

	public void Close()
	{
		_controller.Close();
	}
}
