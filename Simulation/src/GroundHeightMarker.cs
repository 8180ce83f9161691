/*
 * Hands its position to the injected GroundHeight once at Start; later movement of the marker
 * isn't tracked.
 */
using UnityEngine;
using Svelto.IoC;

public sealed class GroundHeightMarker : MonoBehaviour {

	GroundHeight _groundHeight;

	[Inject]
	public GroundHeight groundHeight {
		private get {
			return this._groundHeight;
		}
		set {
			this._groundHeight = value;
		}
	}

	void Start () {
		this.groundHeight.SetGroundHeight (this);
	}
	
}
