/*
 * Records one mouse event, namely the button, its state and the position, all set only through the
 * constructor.
 */
using UnityEngine;

public struct InputMouseData
{
	private MouseButton _button;

	private MouseButtonState _state;

	private Vector2 _position;

	public MouseButton button
	{
		get
		{
			return _button;
		}
	}

	public MouseButtonState state
	{
		get
		{
			return _state;
		}
	}

	public Vector2 Position
	{
		get
		{
			return _position;
		}
	}

	public InputMouseData(MouseButton button, MouseButtonState state, Vector2 pos)
		: this()
	{
		SetButton(button);
		SetState(state);
		SetPosition(pos);
	}

	private void SetButton(MouseButton value)
	{
		_button = value;
	}

	private void SetState(MouseButtonState value)
	{
		_state = value;
	}

	private void SetPosition(Vector2 value)
	{
		_position = value;
	}
}
