/*
 * Depot panel that hides itself at start and links itself to the injected display. Show activates
 * it, asks a child layout to show the shop and records a match-start analytics event.
 */
using UnityEngine;

public sealed class CubeDepot : MonoBehaviour {

	Transform gameContext;
	private bool _isActive;

	[Svelto.IoC.Inject]
	internal InventoryScreen cubeDepotDisplay { private get; set; }
	[Svelto.IoC.Inject]
	internal ICubeDepotData cubeDepot { private get; set; }
	[Svelto.IoC.Inject]
	internal Mothership.IWallet wallet { private get; set; }

	// Use this for initialization
	void Start () {

		cubeDepotDisplay.cubeDepot = this; //assign the depot to the display

		// IsActive stays false until Show is called.
		Hide();
	}
	public void Show()
	{
		_isActive = true;
		gameObject.SetActive(true);
		CubeDepotLayout cubeDepotLayout = gameObject.GetComponentInChildren<CubeDepotLayout>();
		// A missing child layout is skipped, but the panel still opens and the event is still
		// tracked.
		if(cubeDepotLayout != null)
		{
			cubeDepotLayout.ShowCubeDepot();
		}

		AnalyticsTracker.TrackMatchStart();
	}
	public void Hide()
	{
		_isActive = false;
		gameObject.SetActive(false);
	}

	public bool IsActive()
	{
		return _isActive;
	}
}
