/*
 * Tints a squad list by premium status. For premium players it disables one widget and applies the
 * premium colour to another; otherwise the widget stays on with the non-premium colour. It
 * refreshes after injection and on each later enable.
 */
using Svelto.IoC;
using UnityEngine;

public class PlatoonListPremiumToggle : MonoBehaviour, IDependencyAware
{
	public UIWidget widgetToTurnOff;

	public UIWidget widgetToColourInPremium;

	public Color notPremium = new Color(0.1137f, 0.2314f, 0.3608f);

	public Color premium = new Color(0.1137f, 0.2314f, 0.3608f);

	private BonusModifierService _premiumMembership;

	void IDependencyAware.OnDependenciesInjected()
	{
		UpdateWidgets();
	}

	[Inject]
	internal BonusModifierService premiumMembership
	{
		private get
		{
			return _premiumMembership;
		}
		set
		{
			_premiumMembership = value;
		}
	}

	private void OnEnable()
	{
		// OnEnable can run before injection, so the first update is left to
		// OnDependenciesInjected.
		if (premiumMembership != null)
		{
			UpdateWidgets();
		}
	}

	private void UpdateWidgets()
	{
		if (premiumMembership.DidPurchaseFinish())
		{
			widgetToTurnOff.enabled = false;
			widgetToColourInPremium.color = premium;
		}
		else
		{
			widgetToTurnOff.enabled = true;
			widgetToColourInPremium.color = notPremium;
		}
	}
}
