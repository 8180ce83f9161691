/*
 * Each frame, while the mouse is over the assigned panel's visible area, moves the sibling slider
 * by the scroll-wheel delta times scrollSpeed.
 */
using UnityEngine;

public class UISliderPanelMouseWheelScroller : MonoBehaviour
{
	private void Start()
	{
		this._slider = base.GetComponent<UISlider>();
		this._uiCam = UICamera.mainCamera;
	}

	private void Update()
	{
		Vector3 vector = this._uiCam.ScreenToWorldPoint(Input.mousePosition);
		if (this.panel.IsVisible(vector))
		{
			float axis = Input.GetAxis("Mouse ScrollWheel");
			if (axis != 0f)
			{
				// The value is reduced, so scrolling forward (positive axis) lowers it; with
				// scrollSpeed 1 and axis 0.1, a value of 0.5 becomes 0.4.
				this._slider.value -= axis * this.scrollSpeed;
			}
		}
	}

	public UIPanel panel;

	public float scrollSpeed = 1f;

	private Camera _uiCam;

	private UISlider _slider;
}
