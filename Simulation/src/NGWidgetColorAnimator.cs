/*
 * Copies AnimColor onto the target widget every frame, so whatever changes AnimColor drives the
 * widget's color. Falls back to the object's own UIWidget.
 */
#region

using UnityEngine;

#endregion

public sealed class NGWidgetColorAnimator : MonoBehaviour
{
	public  UIWidget TargetWidget;
	public  Color 	 AnimColor = Color.white;
	
	private void Awake()
	{
		if ( TargetWidget == null )
		{
			TargetWidget = GetComponent<UIWidget>();
		}
	}
	
	// Update is called once per frame
	private void Update()
	{
		if ( TargetWidget != null )
		{
			TargetWidget.color = AnimColor;
		}		
	}
}
