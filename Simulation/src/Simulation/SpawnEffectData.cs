/*
 * Passes the inspector-set spawn prefab and audio name to the injected MachineSpawnEffect in
 * Start, so injection must happen before Start runs.
 */
using UnityEngine;
using Svelto.IoC;

namespace Simulation
{
	public class SpawnEffectData : MonoBehaviour
	{
		public string spawnAudioEffect;
		public GameObject spawnEffectPrefab;

		//
		//  Injected
		//
		[Inject]
		internal MachineSpawnEffect spawnEffect
		{
			private get;
			set;
		}

		void Start()
		{
			spawnEffect.Configure(spawnEffectPrefab, spawnAudioEffect);
		}
	}
}
