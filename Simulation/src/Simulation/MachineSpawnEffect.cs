/*
 * Plays a pooled spawn effect and a Fabric sound whenever the event bus reports a machine spawn,
 * and hides the machine's local renderers until the effect's completion callback shows them again.
 * Configure supplies the effect prefab and the audio event name and must run before the first
 * spawn event. Listeners attach on injection and detach on framework destruction.
 */
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;
using UnityEngine;

namespace Simulation
{
    public class MachineSpawnEffect : IDependencyAware, IWaitForFrameworkDestruction
    {
        internal void Configure(GameObject spawnedMachine, string machineSpawnEffect)
        {
            spawnEffect = spawnedMachine;
            spawnEffectFabricAudioEvent = machineSpawnEffect;

            // Ten copies are pooled up front, keyed by the prefab's name, the same key that Use
            // reads later.
            EffectPool.Preallocate(spawnEffect.name, 10, InstantiateSpawnEffect);

        }

        private GameObject InstantiateSpawnEffect()
        {
            return EffectPool.AddRecycleOnDisableForGameObject(spawnEffect, true, true);
        }

        private void OnMachineSpawned(PlayerInfo playerInfo)
        {
            // Only the first rigidbody gives the position, so a profile with no rigidbodies throws
            // here.
            var rigidBody = playerInfo.profile.moduleList[0].rigidBody;
            var info = playerInfo.profile.machineInfo;

            SwitchRendererState(false, playerInfo.profile.renderers);
            var effect = EffectPool.Use(spawnEffect.name, () => EffectPool.AddRecycleOnDisableForGameObject(spawnEffect, true, true));
            effect.SetActive(true);
            effect.transform.position = rigidBody.worldCenterOfMass;

            var spawnEffectController = effect.GetComponent<SpawnEffectController>();

            // Size is the vector's length, so (3,4,0) gives 5, not the largest single component.
            float largestSize = info.MachineSize.magnitude;
            // The callback re-enables the same renderer list hidden above.
            spawnEffectController.StartSpawnEffect(largestSize, () => SwitchRendererState(true, playerInfo.profile.renderers));

            Fabric.EventManager.Instance.PostEvent(spawnEffectFabricAudioEvent, Fabric.EventAction.PlaySound, null, effect);
        }

        private float CalculateLargestMagnitude(Vector3 sizes)
        {
            float largest = sizes.x;
            if (sizes.y > largest)
            {
                largest = sizes.y;
            }
            if (sizes.z > largest)
            {
                largest = sizes.z;
            }

            return largest;
        }

        private void SwitchRendererState(bool state, FasterList<Renderer> renderers)
        {
            for (int i = 0; i < renderers.Count; ++i)
            {
                renderers[i].enabled = state;
            }
        }

        void IDependencyAware.OnDependenciesInjected()
        {
            // The same handler is hooked to both the plain and the on-change streams, so either
            // one fires it.
            EventBus.AddListener(OnMachineSpawned);
            EventBus.AddListenerToOnChange(OnMachineSpawned);
        }

        void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
        {
            EventBus.RemoveListener(OnMachineSpawned);
            EventBus.RemoveListenerFromOnChange(OnMachineSpawned);
        }

        private GameObject spawnEffect;
        private string spawnEffectFabricAudioEvent;

        [Inject]
        internal EventBus EventBus { private get; set; }

        [Inject]
        internal GameObjectPool EffectPool { private get; set; }
    }
}
