/*
 * Keeps the level progress slider in step with the injected advancement controller. Start
 * registers the same handler for the first load and for later changes, and each reported float
 * goes straight into the slider.
 */
using UnityEngine;
using Svelto.IoC;

public sealed class HUDPlayerLevelProgress : MonoBehaviour {
	public UISlider playerLevelProgressBar;
	
	IPlayerLevelAdvancementController _playerLevelAdvancementController;
	
	public HUDPlayerLevelProgress() {
		;
	}
	
	[Inject]
	public IPlayerLevelAdvancementController playerLevelAdvancementController {
		private get {
			return this._playerLevelAdvancementController;
		}
		set {
			this._playerLevelAdvancementController = value;
		}
	}
	
	void Start () {
		this.playerLevelAdvancementController.OnPlayerLevelProgressLoaded(this.UpdatePlayerLevelProgress);
		this.playerLevelAdvancementController.OnPlayerLevelProgressChanged(this.UpdatePlayerLevelProgress);
	}
	
	/// <summary>
	/// NGUI slider values run from 0 to 1, so t is read as a fraction of the level.
	/// </summary>
	void UpdatePlayerLevelProgress(float t) {
		this.playerLevelProgressBar.value = t;
	}
}
