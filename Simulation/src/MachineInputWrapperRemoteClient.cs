using UnityEngine;

/// <summary>
/// A remote player's machine controls, one per machine view: the values come over the network
/// and are set from outside, and the machine's parts read them like local input.
/// </summary>
public sealed class MachineInputWrapperRemoteClient : MonoBehaviour, IMachineControl
{
    public float horizontalAxis { get; set; }

    public float forwardAxis { get; set; }

    public bool moveUpwards { get; set; }

    public bool moveDown { get; set; }

    public float mouseX { get; set; }

    public float mouseY { get; set; }

    public float fire1 { get; set; }

    public float fire2 { get; set; }

    public bool pulseAR { get; set; }

    public bool toggleLight { get; set; }
}
