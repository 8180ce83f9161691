/*
 * Reads and writes the value of an assigned NGUI slider; with no slider assigned, reads return 0
 * and writes are ignored.
 */
using UnityEngine;

public sealed class UISliderMoverCollider : MonoBehaviour
{
	public float GetSliderValue()
	{
		if (this.slider != null)
		{
			return this.slider.value;
		}
		return 0f;
	}

	public void SetSliderValue(float value)
	{
		if (this.slider != null)
		{
			this.slider.value = value;
		}
	}

	public UISlider slider;
}
