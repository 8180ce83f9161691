/*
 * Keeps this object's sprite to the left of a label. It shifts the sprite leftward by fontSize per
 * character of the label text, then subtracts offset.
 */
using UnityEngine;

public sealed class UIPosSpriteToLeftOfLabel : MonoBehaviour
{
	
	public UILabel label;
	public float fontSize = 0.0f;
	public Vector3 offset;
	
	UISprite _sprite;
	
	int _lastLength = -1;
	// Use this for initialization
	void Start () 
	{
		_sprite = GetComponent<UISprite>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (label != null && _sprite != null)
		{
			int length = label.text.Length;
			if (_lastLength != length)
			{
				// Example: label at x=100, fontSize 8, a 5-character text and a zero offset place
				// the sprite at x=60.
				_sprite.transform.localPosition = label.transform.localPosition - new Vector3(fontSize * length, 0.0f, 0.0f) - offset;
				_lastLength = length;
			}
		}
	}
}
