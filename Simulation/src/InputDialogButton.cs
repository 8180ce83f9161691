/*
 * Forwards a click to a replaceable callback, but only while the button is enabled.
 */
using System;
using UnityEngine;

public sealed class InputDialogButton : MonoBehaviour
{
	private Action _onClicked;

	private bool _isEnabled;

	public Action OnClicked
	{
		private get
		{
			return _onClicked;
		}
		set
		{
			_onClicked = value;
		}
	}

	public bool IsEnabled
	{
		private get
		{
			return _isEnabled;
		}
		set
		{
			_isEnabled = value;
		}
	}

	/// <summary>
	/// The no-op default means a click before any callback is assigned does nothing instead of
	/// throwing.
	/// </summary>
	private void Awake()
	{
		OnClicked = delegate
		{
		};
		IsEnabled = true;
	}

	private void OnClick()
	{
		if (IsEnabled)
		{
			OnClicked();
		}
	}
}
