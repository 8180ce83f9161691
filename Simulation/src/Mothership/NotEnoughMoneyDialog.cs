/*
 * Tells the player how much of a currency the cart is short of: writes the missing amount into its
 * label, shows the icon of that currency and activates the dialog; Hide deactivates it.
 */
using UnityEngine;

namespace Mothership
{
    public class NotEnoughMoneyDialog : MonoBehaviour
    {
        public UILabel amountNeeded;
        public GameObject scIcon;
        public GameObject hcIcon;

        public void Show(CurrencyType type, uint amount)
        {
            amountNeeded.text = amount.ToString();
            scIcon.SetActive(type != CurrencyType.HC);
            hcIcon.SetActive(type == CurrencyType.HC);
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
