/*
 * Fills four labels with counts of GC and RP buys and their total earnings, then activates the
 * popup. Hide only deactivates it and leaves the old text in place until the next Show.
 */
using System.Diagnostics.CodeAnalysis;
using UnityEngine;

namespace Mothership
{
    public class CollectedEarningsPopup : MonoBehaviour
    {
        public UILabel gcBuyCountLabel;
        public UILabel gcEarningsLabel;
        public UILabel rpBuyCountLabel;
        public UILabel rpEarningsLabel;

        public void Show(uint gcBuys, uint rpBuys, uint totalGcEarnings, uint totalRpEarnings)
        {
            // All four values use the same looked-up format string, so counts and totals render
            // alike.
            gcBuyCountLabel.text = gcBuys.ToString(ResourceStrings.Lookup(-700113730));
            gcEarningsLabel.text = totalGcEarnings.ToString(ResourceStrings.Lookup(-700113730));
            rpBuyCountLabel.text = rpBuys.ToString(ResourceStrings.Lookup(-700113730));
            rpEarningsLabel.text = totalRpEarnings.ToString(ResourceStrings.Lookup(-700113730));
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
