/*
 * Asks the player for an email address. Submit hands the typed address to the send action, which
 * closes the dialogue once the server has it and reports a failure on the dialogue's error label.
 * Later closes it and goes on; "don't ask again" closes it and records the opt-out.
 */
using System;
using UnityEngine;

namespace Login
{
	public class EmailCaptureDialog : MonoBehaviour
	{
		public UIInput emailInput;

		public UILabel errorLabel;

		private Action<string, Action, Action<Exception>> _submit;

		private Action _onLater;

		private Action _onDontAskAgain;

		public void Show(Action<string, Action, Action<Exception>> submit, Action onLater, Action onDontAskAgain)
		{
			this._submit = submit;
			this._onLater = onLater;
			this._onDontAskAgain = onDontAskAgain;
			this.errorLabel.text = string.Empty;
			base.gameObject.SetActive(true);
		}

		public void OnSubmitClicked()
		{
			this.errorLabel.text = string.Empty;
			this._submit(this.emailInput.value, this.Hide, delegate(Exception error)
			{
				this.errorLabel.text = error.Message;
			});
		}

		public void OnLaterClicked()
		{
			this.Hide();
			this._onLater();
		}

		public void OnDontAskAgainClicked()
		{
			this.Hide();
			this._onDontAskAgain();
		}

		private void Hide()
		{
			base.gameObject.SetActive(false);
		}
	}
}
