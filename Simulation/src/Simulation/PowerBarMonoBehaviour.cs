/*
 * The battle HUD's power bar: the power the weapons and modules spend, the share of the bar it
 * fills, whether it is refilling, and the flash played when a shot wants more power than is left.
 * PowerBarNodeHolder makes the HUD's power bar an entity the power engines are handed.
 */
using Svelto.ES;
using UnityEngine;

namespace Simulation
{
    public sealed class PowerBarMonoBehaviour : MonoBehaviour, IPowerBarDataComponent
    {
        public Animation notEnoughPowerAnimation;

        float IPowerBarDataComponent.powerValue { get; set; }
        float IPowerBarDataComponent.fillAmount { get; set; }
        bool IPowerBarDataComponent.progressiveIncrementActive { get; set; }

        void IPowerBarDataComponent.PlayNotEnoughPowerAnimation()
        {
            if (notEnoughPowerAnimation != null)
                notEnoughPowerAnimation.Play();
        }
    }

    [RequireComponent(typeof(PowerBarMonoBehaviour))]
    public sealed class PowerBarNodeHolder : UnityNodeHolder<PowerBarNode> { }
}
