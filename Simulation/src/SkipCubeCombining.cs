/*
 * An empty component with no fields or methods, so it can only serve as a tag on a GameObject.
 */
using UnityEngine;

public class SkipCubeCombining : MonoBehaviour {
	
}
