/*
 * Shows this object only on the None, BuildMode and Chat screens. It rechecks on every screen
 * close and once at Start, so the starting screen is honoured.
 */
using UnityEngine;
using Svelto.IoC;

public sealed class HUDCursorModeHider : MonoBehaviour
{

	[Inject]
	internal GuiScreenManager inputController {
		private get;
		set;
	}
	
	void Start () {
		// Deactivating the object doesn't remove this listener, so later screen changes can bring
		// it back; OnDestroy removes it.
		inputController.AddCloseListener (OnScreenChange);
		OnScreenChange ();
	}
	
	void OnScreenChange ()
	{
		// cursor should only be active on these screens
		if (inputController.GetActiveScreen () == GuiScreens.None ||
			inputController.GetActiveScreen () == GuiScreens.BuildMode ||
			inputController.GetActiveScreen () == GuiScreens.Chat)
		{
			this.gameObject.SetActive (true);
		}
		else
		{
			this.gameObject.SetActive (false);
		}
	}

	void OnDestroy ()
	{
		this.inputController.RemoveCloseListener (this.OnScreenChange);
	}
}
