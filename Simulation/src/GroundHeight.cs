/*
 * Stores the world Y of the last registered marker; reads return zero until one registers.
 */
using UnityEngine;
using Svelto.IoC;

public sealed class GroundHeight {
	float _height;

	public GroundHeight () {
		;
	}

	public void SetGroundHeight(GroundHeightMarker marker){
		this._height = marker.transform.position.y;
	}

	public float GetGroundHeight(){
		return this._height;
	}

}
