/*
 * Holds the label that shows a store category's name.
 */
using UnityEngine;

public class CategoryDivider : MonoBehaviour 
{
	public UILabel categoryName;
}
