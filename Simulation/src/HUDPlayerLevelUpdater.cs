/*
 * Shows the player's level as text. It registers with the injected level source at Start and
 * unregisters at destroy, so a level of 12 appears as "12".
 */
using UnityEngine;
using Svelto.IoC;

public sealed class HUDPlayerLevelUpdater : MonoBehaviour {
	public UILabel playerLevelValueLabel;
	
	IPlayerLevel _playerLevel;
	
	public HUDPlayerLevelUpdater() {
		;
	}
	
	[Inject]
	public IPlayerLevel playerLevel {
		private get {
			return this._playerLevel;
		}
		set {
			this._playerLevel = value;
		}
	}
	
	void Start () {
		playerLevel.OnPlayerLevelChanged(OnPlayerLevelUpdate);
	}
	
	void OnDestroy() {
		playerLevel.UnregisterOnPlayerLevelChanged(OnPlayerLevelUpdate);
	}
	
	void OnPlayerLevelUpdate(uint value) {
		this.playerLevelValueLabel.text = value.ToString();
	}
}
