using UnityEngine;

/// <summary>
/// Implements IMachineControl as plain stored values. Each property writes and reads its own
/// private field, with no clamping, smoothing or dead zone. A caller can therefore set any axis,
/// mouse, fire or flag input and read back exactly that value until it is set again. Nothing here
/// runs per frame, so values persist between frames until overwritten.
/// </summary>
public sealed class AIInputWrapper: MonoBehaviour, IMachineControl
{
    /// <summary>
    /// Values are kept as given: writing 1.5 or -3 reads back unchanged, so any range limit is up
    /// to the caller.
    /// </summary>
    public float horizontalAxis
    {
        get
        {
            return _horizontalAxis;
        }

        set
        {
            _horizontalAxis = value;
        }
    }

    public float forwardAxis
    {
        get
        {
            return _forwardAxis;
        }

        set
        {
            _forwardAxis = value;
        }
    }

    public bool moveUpwards
    {
        get
        {
            return _moveUpwards;
        }

        set
        {
            _moveUpwards = value;
        }
    }

    public bool moveDown
    {
        get
        {
            return _moveDown;
        }

        set
        {
            _moveDown = value;
        }
    }

    public float mouseX
    {
        get
        {
            return _mouseX;
        }

        set
        {
            _mouseX = value;
        }
    }

    public float mouseY
    {
        get
        {
            return _mouseY;
        }

        set
        {
            _mouseY = value;
        }
    }

    public float fire1
    {
        get
        {
            return _fire1;
        }

        set
        {
            _fire1 = value;
        }
    }

    public float fire2
    {
        get
        {
            return _fire2;
        }

        set
        {
            _fire2 = value;
        }
    }

    public bool pulseAR
    {
        get
        {
            return _pulseAR;
        }

        set
        {
            _pulseAR = value;
        }
    }

    public bool toggleLight
    {
        get
        {
            return _toggleLight;
        }

        set
        {
            _toggleLight = value;
        }
    }

    /// <summary>
    /// All fields start at 0 or false, so a new component reports zero on every axis and false on
    /// every flag until something writes to it.
    /// </summary>
    private float _horizontalAxis;

    private float _forwardAxis;

    private bool _moveUpwards;

    private bool _moveDown;

    private float _mouseX;

    private float _mouseY;

    private float _fire1;

    private float _fire2;

    private bool _pulseAR;

    private bool _toggleLight;
}
