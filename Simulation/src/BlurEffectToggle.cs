/*
 * Passes an enable or disable request on to the assigned interface blur effect, and does nothing
 * when none is assigned.
 */
using UnityEngine;

internal sealed class BlurEffectToggle
{
    public void SetBlurEnabled(bool enabled)
    {
        if (this.blurEffect != null)
        {
            this.blurEffect.EnableEffects(enabled);
        }
    }

    public InterfaceBlurEffect blurEffect;
}
