/*
 * Tells the player about the reward an email flag earned. Closing it goes on.
 */
using System;
using UnityEngine;

namespace Login
{
	public class EmailRewardDialog : MonoBehaviour
	{
		public UILabel rewardLabel;

		private Action _onClosed;

		public void Show(string reward, Action onClosed)
		{
			this._onClosed = onClosed;
			this.rewardLabel.text = StringTableBase<StringTable>.Instance.GetString(reward);
			base.gameObject.SetActive(true);
		}

		public void OnCloseClicked()
		{
			base.gameObject.SetActive(false);
			this._onClosed();
		}
	}
}
