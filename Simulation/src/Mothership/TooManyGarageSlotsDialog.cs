/*
 * Shows the localized too-many-slots message formatted with the given slot count; Hide deactivates
 * the dialog.
 */
using UnityEngine;

namespace Mothership
{
	public class TooManyGarageSlotsDialog : MonoBehaviour
	{
		public UILabel Message;
		
		public void Show(uint originalSlotCount)
		{
			Message.text = string.Format(Localization.Get(StringKey.GARAGE_TOO_MANY_SLOTS_MESSAGE), originalSlotCount);
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
