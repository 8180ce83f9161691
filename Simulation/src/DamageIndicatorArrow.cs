/*
 * Holds the UISprite assigned for a damage indicator arrow and returns it.
 */
using UnityEngine;

public class DamageIndicatorArrow : MonoBehaviour {

	public UISprite 	sprite;
	
	
    public UISprite GetSprite()
    {
		return this.sprite;
	}
	
	
}
