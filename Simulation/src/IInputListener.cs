/*
 * Character input component that also lets Action<InputCharacterData> callbacks be added and
 * removed.
 */
using System;
using UnityEngine;

internal interface IInputListener : InputComponentBase, IInputComponent, Svelto.ES.Legacy.IComponent
{
    void AddCharacterListener(global::System.Action<InputCharacterData> p0);

    void RemoveCharacterListener(global::System.Action<InputCharacterData> p0);
}
