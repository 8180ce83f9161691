/*
 * Shows the player's membership state in two labels: a title coloured for premium or standard, and
 * a time-left text. Start subscribes ForceUpdate to the injected BonusModifierService's change
 * notifications and starts a repeating coroutine on the TaskRunner. Both paths call UpdateUI,
 * which reads the service and rewrites the texts and colours. OnDestroy removes the same handler
 * that Start added.
 */
using System;
using System.Collections;
using System.Text;
using Fabric;
using Svelto.IoC;
using UnityEngine;
using Svelto.Tasks;

/// <summary>
/// A HUD indicator in the top right that lets the user know whether or not the account has PremiumMembership
/// </summary>
public sealed class PremiumAccountIndicator : MonoBehaviour
{
    /// <summary>
    /// The type of premiumMembership.  Is either Premium or Standard
    /// </summary>
    public UILabel accountType;

    /// <summary>
    /// The label of how long until premiumMembership runs out
    /// </summary>
    public UILabel accountTime;

    /// <summary>
    /// The usual animation behaviour
    /// </summary>
    private Animation _animation;

    /// <summary>
    /// The string builder for the time left in the account label
    /// </summary>
    private StringBuilder _timeLeftSB = new StringBuilder();

    /// <summary>
    /// The premiumMembership
    /// </summary>
    private BonusModifierService _premiumMembership;

    /// <summary>
    /// The color of the premiumMembership title
    /// </summary>
    public Color premmiumTitleColor;

    /// <summary>
    /// The color of the premiumMembership time left
    /// </summary>
    public Color premmiumTimeColor;

    /// <summary>
    /// The color of the standard title
    /// </summary>
    public Color standartTitleColor;

    /// <summary>
    /// The color of the standard time left
    /// </summary>
    public Color standartTimeColor;

    /// <summary>
    /// Injected premiumMembership
    /// </summary>
    [Inject]
    internal BonusModifierService premiumMembership
    {
        // The getter is private, so other code can inject the service but cannot read it through
        // this property.
        private get
        {
            return _premiumMembership;
        }
        set
        {
            _premiumMembership = value;
        }
    }

    /// <summary>
    /// At start we set a placeholder time, listen for account changes and start the timer
    /// </summary>
    private void Start()
    {
        // Placeholder text shown until the first refresh, which comes one second after Start.
        accountTime.text = "99 days";

        //start listening for account status changes
        premiumMembership.RegisterOnPremiumMembershipStart(ForceUpdate);

        //our timer
        TaskRunner.Instance.Run(UpdateTimer(), true);
    }

    /// <summary>
    /// We stop listening for account status updates
    /// </summary>
    private void OnDestroy()
    {
        // Passes the same handler that Start subscribed.
        premiumMembership.UnRegisterOnPremiumMembershipStart(ForceUpdate);
    }

    /// <summary>
    /// Forces the update of our Update
    /// </summary>
    private void ForceUpdate(TimeSpan a)
    {
        // The TimeSpan argument is ignored, because UpdateUI reads the time left from the service
        // itself.
        UpdateUI();
    }

    /// <summary>
    /// Updates the timer
    /// </summary>
    /// <returns>The timer</returns>
    private IEnumerator UpdateTimer()
    {
        // The loop ends once this indicator has been destroyed. The first refresh comes 1 second
        // after start, and later ones every 30 seconds (1 + 29).
        while (true)
        {
            yield return new WaitForSeconds(1f);

            if (this == null)
                yield break;

            UpdateUI();

            yield return new WaitForSeconds(29f);
        }
    }

    /// <summary>
    /// Updates the UI
    /// </summary>
    private void UpdateUI()
    {
        if (premiumMembership.DidPurchaseFinish())
        {
            //alter the colour for premium
            accountType.color = premmiumTitleColor;
            accountTime.color = premmiumTimeColor;

            //Set up Premium Account
            accountType.text = StringTableBase<StringTable>.Instance.GetString("Premium");
            var timeLeft =  premiumMembership.GetTimeRemaining();
            // Empties the reused builder instead of allocating a new one on each refresh.
            _timeLeftSB.Length = 0;
            // Whole days are rounded up: 2.3 days left shows 3 Days, and exactly 1.0 day shows 1
            // Days. Under a day, the Hours component equals the whole hours left, so 12.5 hours
            // shows 12 Hours. Under an hour only minutes show, so 45 minutes shows 45 Minutes.
            if (timeLeft.TotalDays >= 1)
            {
                _timeLeftSB.AppendFormat("{0} {1}", Math.Ceiling(timeLeft.TotalDays), StringTableBase<StringTable>.Instance.GetString("Days"));
            }
            else if (timeLeft.Hours >= 1)
            {
                _timeLeftSB.AppendFormat("{0} {1}", timeLeft.Hours, StringTableBase<StringTable>.Instance.GetString("Hours"));
            }
            else
            {
                _timeLeftSB.AppendFormat("{0} {1}", timeLeft.Minutes, StringTableBase<StringTable>.Instance.GetString("Minutes"));
            }
            accountTime.text = _timeLeftSB.ToString();
        }
        else
        {
            //alter the colour for standard
            accountType.color = standartTitleColor;
            accountTime.color = standartTimeColor;

            //Set up Standard Account
            accountType.text = StringTableBase<StringTable>.Instance.GetString("Standard");
            // This text is a literal, unlike the other labels, which are looked up in the string
            // table.
            accountTime.text = "No Limit";
        }
    }
}
