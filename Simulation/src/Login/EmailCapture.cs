/*
 * Runs the post-login email flow: unless the player opted out, it shows a reward, email capture or
 * validation dialog chosen from the user's flags. It then calls the completion callback stored in
 * a field, which OnFinished invokes and clears. Email submissions go through a web request whose
 * reply replaces the user's address and flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Login
{
	public class EmailCapture : MonoBehaviour
	{
		public EmailCaptureDialog CaptureEmailDialog;

		public EmailReminderDialog ValidateEmailDialog;

		public EmailRewardDialog Reward3Dialog;

		private Action _onFinished;

		private void OnFinished()
		{
			this._onFinished();
			this._onFinished = null;
		}

		public void PromptForEmailCaptureIfRequired(Authentication.User user, Action onFinished)
		{
			this._onFinished = onFinished;
			if (!EmailCapture.GetNeverAgain())
			{
				// The inner delegate runs only after the awards step passes on. Flags {silver30r}
				// show the reward dialog, then the capture dialog once it closes; {bronze30} goes
				// straight to validation; {bronze30, silver30} reaches onFinished.
				this.DisplayAwards(user, delegate
				{
					if (user.Flags.All((string a) => a != "bronze30"))
					{
						if (user.Flags.All((string a) => a != "bronze30r"))
						{
							// A successful capture reruns the awards step for this user, and that
							// step ends in OnFinished.
							this.CaptureEmailDialog.Show(EmailCapture.UpdateEmailAddress(this.DisplayAwards(user)), new Action(this.OnFinished), this.DontAskAgain());
							return;
						}
					}
					if (user.Flags.All((string a) => a != "silver30r") && user.Flags.All((string a) => a != "silver30"))
					{
						this.DisplayValidateEmailDialog(user);
						return;
					}
					onFinished();
				})();
				return;
			}
			this.OnFinished();
		}

		private void DisplayValidateEmailDialog(Authentication.User user)
		{
			this.ValidateEmailDialog.Show(EmailCapture.UpdateEmailAddress(new Action(this.OnFinished)), new Action(this.OnFinished), this.DontAskAgain());
		}

		private void DisplayDialogueOrContinue(Authentication.User user, Action onFinished)
		{
			if (!this.TryDisplayCongratulationsDialog(user, onFinished))
			{
				onFinished();
			}
		}

		/// <summary>
		/// Shows the reward dialog only for the silver30r flag and passes onFinished for when it
		/// closes. The result tells callers to skip their own continuation.
		/// </summary>
		private bool TryDisplayCongratulationsDialog(Authentication.User user, Action onFinished)
		{
			bool flag = user.Flags.Any((string a) => a == "silver30r");
			if (flag)
			{
				this.Reward3Dialog.Show("silver30r", onFinished);
			}
			return flag;
		}

		private Action DisplayAwards(Authentication.User user)
		{
			return this.DisplayAwards(user, new Action(this.OnFinished));
		}

		private Action DisplayAwards(Authentication.User user, Action onFinished)
		{
			return delegate
			{
				bool hasBronze = user.Flags.Any((string a) => a == "bronze30") || user.Flags.Any((string a) => a == "bronze30r");
				bool hasSilver = user.Flags.Any((string a) => a == "silver30r") || user.Flags.Any((string a) => a == "silver30");
				if (this.TryDisplayCongratulationsDialog(user, onFinished))
				{
					return;
				}
				if (hasBronze && !hasSilver)
				{
					this.DisplayValidateEmailDialog(user);
				}
				else
				{
					onFinished();
				}
			};
		}

		/// <summary>
		/// The opt-out is stored per username as 1 under emailcapture-&lt;username&gt;; a missing
		/// key reads as 0.
		/// </summary>
		private static bool GetNeverAgain()
		{
			return PlayerPrefs.GetInt(string.Format("emailcapture-{0}", Authentication.User.Instance().Username), 0) == 1;
		}

		private static Action<string, Action, Action<Exception>> UpdateEmailAddress(Action onSuccess)
		{
			return delegate(string usernameOrEmail, Action cb, Action<Exception> err)
			{
				Debug.Log("Capture email");
				// On reply the dialog callback runs before onSuccess. A Flags value that is not a
				// list leaves the flags unchanged, and failures go to err.
				new WebRequestService().SendRequest(usernameOrEmail, delegate(Dictionary<string, object> result)
				{
					Authentication.User.Instance().EmailAddress = (result["EmailAddress"] as string);
					List<object> list = result["Flags"] as List<object>;
					if (list != null)
					{
						Authentication.User.Instance().Flags = (from a in list
						select (string)a).ToList<string>();
					}
					cb();
					onSuccess();
				}, err);
			};
		}

		private Action DontAskAgain()
		{
			return delegate
			{
				Debug.Log("dont ask again");
				PlayerPrefs.SetInt(string.Format("emailcapture-{0}", Authentication.User.Instance().Username), 1);
				PlayerPrefs.Save();
				this.OnFinished();
			};
		}
	}
}
