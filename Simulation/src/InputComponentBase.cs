/*
 * Input component that receives InputCharacterData through HandleCharacterInput.
 */
using UnityEngine;

internal interface InputComponentBase : IInputComponent, Svelto.ES.Legacy.IComponent
{
    void HandleCharacterInput(InputCharacterData p0);
}
