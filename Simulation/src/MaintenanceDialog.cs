/*
 * Shows a maintenance notice with an unlocked, visible cursor. It runs a caller-supplied action
 * when a quit-button message arrives through the signal chain.
 */
using System;
using Svelto.DataStructures;
using Svelto.SignalChain;
using UnityEngine;
using Svelto.ServiceLayer;


public sealed class MaintenanceDialog : MonoBehaviour, IChainListener
{
	public UILabel bodyText;
	private Action _callback;

	void Awake()
	{
		if(bodyText == null)
		{
			Utility.Console.LogException(new Exception("Labels not found"));	
		}
		
		// Releases the cursor so the dialog's buttons can be clicked.
		Cursor.lockState = CursorLockMode.None;
		Cursor.visible = true;
	}

	internal void SetBodyText(string txt)
	{
		bodyText.text = txt;
	}

	#region IChainListener implementation
	public void Listen(object message)
	{
		ParseMessage(message);
	}

	/// <summary>
	/// Only a ButtonType message of QuitGame has an effect; every other message is ignored.
	/// SetButtonCallback must have been called before that message arrives.
	/// </summary>
	void ParseMessage(object message)
	{
		if (message is ButtonType)
		{
			ButtonType msg = (ButtonType) message;
			switch (msg)
			{
				case ButtonType.QuitGame:
					_callback();
					break;
			}
		}
	}
	#endregion

	internal void SetButtonCallback(Action onQuit)
	{
		_callback = onQuit;
	}
}
