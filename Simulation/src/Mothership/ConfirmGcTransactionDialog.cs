/*
 * Writes a GC cost into its label as unformatted digits and activates the dialog; Hide deactivates
 * it.
 */
using UnityEngine;

namespace Mothership
{
    public class ConfirmGcTransactionDialog : MonoBehaviour
    {
        public UILabel GCCost;

        public void Show(uint cost)
        {
            GCCost.text = cost.ToString();
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
