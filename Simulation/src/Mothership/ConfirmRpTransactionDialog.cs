/*
 * Writes an RP cost into its label as unformatted digits and activates the dialog; Hide
 * deactivates it.
 */
using UnityEngine;

namespace Mothership
{
    public class ConfirmRpTransactionDialog : MonoBehaviour
    {
        public UILabel RPCost;

        public void Show(uint rpCost)
        {
            RPCost.text = rpCost.ToString();
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
