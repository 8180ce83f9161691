/*
 * Groups one action row's label with its keyboard, mouse-axis and joypad-axis binding controls.
 */
using UnityEngine;

public class InputAssignmentRow : MonoBehaviour
{
	public UILabel actionName;

	public InputAssignmentButton keyboard;

	public InputAssignmentListBox mouseAxis;

	public InputAssignmentListBox joypadAxis;
}
