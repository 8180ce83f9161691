/*
 * Holds two inspector-tuned values for robot drag: the speed a drag starts from and how quickly it
 * dies away after the spin.
 */
using UnityEngine;

public sealed class RobotDragData : MonoBehaviour
{
    public float dragStartSpeed = 20f; //The speed with the robot drag acceleration-to-speed will applied
    public float dragDecelerationMultiplier = 5f; //Determines how quickly the drag will wear off after finishing the spin (higher the value faster the stop 
}
