/*
 * Loading screen holder whose text property reads and writes the label; the setter ignores a
 * missing label.
 */
using UnityEngine;

public class GenericLoadingScreen : MonoBehaviour
{
	public UILabel label;
	public UISlider slider;
    public UIPanel queuePanel;
    public UILabel queueCount;

	public string text
	{
		get
		{
			return (label.text);
		}
		set
		{
			if (label != null) label.text = value;
		}
	}
}
