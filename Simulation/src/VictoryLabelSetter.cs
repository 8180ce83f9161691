/*
 * Sets the text of an NGUI label assigned in the inspector.
 */
using UnityEngine;

public class VictoryLabelSetter : MonoBehaviour
{
	public void SetVictoryLabel(string label)
	{
		this.victoryLabel.text = label;
	}

	[SerializeField]
	private UILabel victoryLabel;
}
