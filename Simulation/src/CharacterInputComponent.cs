using Svelto.ES.Legacy;
using System.Runtime.CompilerServices;
using System;

internal sealed class CharacterInputComponent : InputComponentBase, IInputCharacterSource, IInputComponent, IComponent
{
    Action<InputCharacterData> characterInput;
    /// <summary>
    /// One shared no-op delegate for every instance, so the event is never null before listeners
    /// are added.
    /// </summary>
    static Action<InputCharacterData> noOpCharacterInput;
    [MethodImpl(MethodImplOptions.Synchronized)] [SpecialName] public void AddCharacterInputListener(Action<InputCharacterData> value) { characterInput += value; }
    [MethodImpl(MethodImplOptions.Synchronized)] [SpecialName] public void RemoveCharacterInputListener(Action<InputCharacterData> value) { characterInput -= value; }
    
    public CharacterInputComponent()
    {
        if (noOpCharacterInput == null)
            noOpCharacterInput = new Action <InputCharacterData>(NoOpCharacterInput);
        characterInput = noOpCharacterInput;
    }

    public void HandleCharacterInput(InputCharacterData data)
    {
        // Safe to call with no listeners, because the no-op delegate is always present.
        characterInput(data);
    }

    static void NoOpCharacterInput(InputCharacterData _) { }
}
