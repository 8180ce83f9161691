/*
 * Converts the vehicle controller's analog and button input into simple booleans for equipment. A
 * coroutine started in Awake polls, once per frame, the first IMachineControl found on an ancestor
 * and caches the axes and buttons. Until one is found it keeps every value at zero or false. Two
 * toggle flags can invert the forward and turning axes before they are cached.
 */
using UnityEngine;
using System.Collections;
using EasyAntiCheat.Client;
using Svelto.Tasks;

public sealed class CubeInput : MonoBehaviour
{
    private float _forward;
    private float _right;
    private float _up;
    private bool _fire;
    private bool _fire2;
    private bool _pulseAR;
    private bool _lightToggle;

    private bool _toggleForwardInput = false;
    private bool _toggleTurningInput = false;

    public bool Forward
    {
        get
        {
            // Only the sign survives; any positive axis value counts as forward.
            return this._forward > 0f;
        }
    }

    public bool Back
    {
        get
        {
            return this._forward < 0f;
        }
    }

    public bool Right
    {
        get
        {
            return this._right > 0f;
        }
    }

    public bool Left
    {
        get
        {
            return this._right < 0f;
        }
    }

    public bool Up
    {
        get
        {
            return this._up > 0f;
        }
    }

    public bool Down
    {
        get
        {
            return this._up < 0f;
        }
    }

    public bool Fire
    {
        get
        {
            return this._fire;
        }
    }

    public bool Fire2
    {
        get
        {
            return this._fire2;
        }
    }

    public bool LightToggle
    {
        get
        {
            return this._lightToggle;
        }
    }

    public bool PulseAR
    {
        get
        {
            return this._pulseAR;
        }
    }

    public bool ToggleForwardInput
    {
        get
        {
            return this._toggleForwardInput;
        }
    }

    public bool ToggleTurningInput
    {
        get
        {
            return this._toggleTurningInput;
        }
    }

    private Transform T;

    public IMachineControl inputWrapper;

	void Awake()
	{
        T = this.transform;

        // Runs for as long as T is set; each pass yields once.
        TaskRunner.Instance.Run(UpdateInput(), true);
	}

    private void FindInputWrapper()
    {
        if (T != null)
        {
            // Starts at the parent, not this object, and stops at the first ancestor that has a
            // controller. If one object carries several, the last one listed is kept.
            for (Transform current = T.parent; current != null && inputWrapper == null; current = current.parent)
            {
                MonoBehaviour[] array = current.GetComponents<MonoBehaviour>();
                foreach (MonoBehaviour monoBehaviour in array)
                {
                    if (monoBehaviour is IMachineControl)
                    {
                        inputWrapper = (monoBehaviour as IMachineControl);
                    }
                }
            }
        }
    }

    private IEnumerator UpdateInput()
    {
        while(T != null)
        {
            if (inputWrapper == null)
            {
                // Clears cached input every pass without a controller, so no stale values stay
                // active.
                FindInputWrapper();

                this._forward = 0f;
                this._right = 0f;
                this._up = 0f;
                this._fire = false;
                this._fire2 = false;
                this._pulseAR = false;
                this._lightToggle = false;
            }
            else
            {
                this._forward = inputWrapper.forwardAxis;
                this._right = inputWrapper.horizontalAxis;

                // The toggles only invert the analog axes; up, down and the buttons are unchanged.
                if (this._toggleForwardInput)
                {
                    this._forward *= -1f;
                }
                if (this._toggleTurningInput)
                {
                    this._right *= -1f;
                }

                // Upward wins when both upward and downward are set.
                if (inputWrapper.moveUpwards)
                {
                    this._up = 1f;
                }
                else if (inputWrapper.moveDown)
                {
                    this._up = -1f;
                }
                else
                {
                    this._up = 0f;
                }

                // Analog triggers count as pressed just above zero.
                this._fire = inputWrapper.fire1 > 0.001f;
                this._fire2 = inputWrapper.fire2 > 0.001f;
                this._pulseAR = inputWrapper.pulseAR;
                this._lightToggle = inputWrapper.toggleLight;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Clears both direction toggles; cached axes keep their inverted sign until the next polling
    /// pass.
    /// </summary>
    public void Reset()
    {
        this._toggleForwardInput = false;
        this._toggleTurningInput = false;
    }

    /// <summary>
    /// Each true argument flips its toggle, so calling twice restores the original direction.
    /// </summary>
    public void ToggleDirection(bool forwardToggle, bool turnToggle)
    {
        if (forwardToggle)
        {
            this._toggleForwardInput = !this._toggleForwardInput;
        }
        if (turnToggle)
        {
            this._toggleTurningInput = !this._toggleTurningInput;
        }
    }

    /// <summary>
    /// Needs a controller to have been found; with none, writing to inputWrapper throws.
    /// </summary>
    public void ClearPulseAR()
    {
        inputWrapper.pulseAR = false;
        this._pulseAR = false;
    }
}
