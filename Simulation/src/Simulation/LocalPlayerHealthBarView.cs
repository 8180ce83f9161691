/*
 * NGUI view of the local player's health bar: registers with the injected presenter on Start and
 * unregisters on destruction; the presenter fills it.
 */
using Svelto.IoC;
using UnityEngine;

namespace Simulation
{
    public sealed class LocalPlayerHealthBarView : MonoBehaviour
    {
        public UISprite healthBar;

        [Inject]
        internal LocalPlayerHealthPresenter healthPresenter { private get; set; }

        public void Start()
        {
            healthPresenter.SetView(this);
        }

        public void OnDestroy()
        {
            healthPresenter.ClearView(this);
        }

        public void InitializeHealth()
        {
            healthBar.fillAmount = 1f;
        }

        public void UpdateHealth(float health)
        {
            healthBar.fillAmount = health;
        }
    }
}
