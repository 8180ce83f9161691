/*
 * View that sets a timer label from an Int32 and a flag, starts two auto-regen animations, and has
 * a stop call only for the second one.
 */
using UnityEngine;
using System;
using Svelto.DataStructures;

internal interface IAutoRegenView : Svelto.ES.Legacy.IComponent
{
    void SetTimerLabel(global::System.Int32 p0, bool p1);

    void PlayFirstAutoRegenAnimation();

    void PlaySecondAutoRegenAnimation();

    void StopSecondAutoRegenAnimation();
}
