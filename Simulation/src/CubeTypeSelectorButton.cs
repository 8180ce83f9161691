/*
 * Plays the SlideOut clip on the container's Animation when NGUI sends this button a click.
 */
using UnityEngine;

public sealed class CubeTypeSelectorButton : MonoBehaviour {
	
	public GameObject AnimationContainer;
	string OutroAnimation = "SlideOut";

    void OnClick()
    {
        AnimationContainer.GetComponent<Animation>().Play(OutroAnimation);
    }
}
