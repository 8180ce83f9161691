/*
 * Polls Unity input each frame and passes the set of keys that went down that frame to every
 * registered key-state sink. Execute clears the shared dictionary and scans every KeyCode value,
 * but only when some key went down. It then invokes the combined delegate with that same
 * dictionary instance. A sink that keeps the reference will see it cleared on the next Execute.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal sealed class KeyInputPlugin : IInputPlugin, Svelto.ES.Legacy.IComponent
{
    /// <summary>
    /// Cached once here, because Enum.GetValues builds a new array on each call.
    /// </summary>
    System.Array keyCodes;
    System.Collections.Generic.Dictionary<UnityEngine.KeyCode, bool> pressedKeys = new System.Collections.Generic.Dictionary<UnityEngine.KeyCode, bool>();
    System.Action<System.Collections.Generic.Dictionary<UnityEngine.KeyCode, bool>> keyStatesChanged;

    /// <summary>
    /// Only receivers that implement IKeyStateSink are subscribed; any other receiver is ignored.
    /// </summary>
    public void RegisterComponent(IInputComponent inputReceiver)
    {
        if (inputReceiver is IKeyStateSink)
            keyStatesChanged += (inputReceiver as IKeyStateSink).UpdateKeyStates;
    }

    public void UnregisterComponent(IInputComponent inputReceiver)
    {
        if (inputReceiver is IKeyStateSink)
            keyStatesChanged -= (inputReceiver as IKeyStateSink).UpdateKeyStates;
    }

    public KeyInputPlugin()
    {
        // The no-op starting delegate is never removed, so Execute can invoke keyStatesChanged
        // even after every sink has unregistered.
        keyStatesChanged = IgnoreKeyStates;
        keyCodes = System.Enum.GetValues(typeof(KeyCode));
    }

    public void Execute()
    {
        pressedKeys.Clear();

        if (Input.anyKeyDown)
        {
            for (int i = 0; i < keyCodes.Length; i++)
            {
                var currentKeyCode = (KeyCode)keyCodes.GetValue(i);
                if (Input.GetKeyDown(currentKeyCode))
                {
                    // Entries are set to true for keys that went down this frame; the dictionary
                    // is cleared at the start of every frame.
                    pressedKeys[currentKeyCode] = true;
                }
            }
        }

        keyStatesChanged(pressedKeys);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    void AddListener(System.Action<Dictionary<KeyCode, bool>> listener)
    {
        keyStatesChanged += listener;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    void RemoveListener(System.Action<Dictionary<KeyCode, bool>> listener)
    {
        keyStatesChanged -= listener;
    }

    static void IgnoreKeyStates(Dictionary<KeyCode, bool> keyStates)
    {
    }
}
