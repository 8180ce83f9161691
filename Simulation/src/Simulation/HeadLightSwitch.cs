/*
 * Registers SetLight with the injected HeadLightEngine, so that lighting changes switch the light,
 * projector and lens flare and post a sound event. Disabling the object or calling
 * SetVisible(false) removes the listener, and re-enabling it or calling SetVisible(true) adds it
 * again.
 */
using System;
using Svelto.IoC;
using UnityEngine;
using Fabric;

namespace Simulation
{
    public class HeadLightSwitch : MonoBehaviour
    {
        public Light light;
        public Projector projector;
        public LensFlare lensFlare;

        bool _initialized = false;

        [Inject]
        internal HeadLightEngine headLightManager { private get; set; }

        void Start()
        {
            headLightManager.AddLightListener(this, new Action<bool>(SetLight));

            // Unity calls OnEnable before Start on first activation, and this flag is still false
            // then, so Start's registration is the only one made.
            _initialized = true;
        }

        void OnEnable()
        {
            if (_initialized)
                headLightManager.AddLightListener(this, new Action<bool>(SetLight));
        }

        void OnDisable()
        {
            if (_initialized)
                headLightManager.RemoveLightListener(this, new Action<bool>(SetLight));
        }

        public void SetVisible(bool state)
        {
            if (state)
                headLightManager.AddLightListener(this, new Action<bool>(SetLight));
            else
                headLightManager.RemoveLightListener(this, new Action<bool>(SetLight));
        }

        void SetLight(bool state)
        {
            if (light != null)
                light.enabled = state;

            if (projector != null)
                projector.enabled = state;

            if (lensFlare != null)
                lensFlare.enabled = state;

            // The cue is posted on every call, whether the lights are being turned off or on.
            if (gameObject != null)
                EventManager.Instance.PostEvent("Tactical/Lights/On", EventAction.PlaySound, null, gameObject);
        }
    }
}
