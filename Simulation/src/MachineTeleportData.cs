/*
 * Passes its inspector-set ExplosionPrefab to the injected MachineTeleporter on Start; the
 * injected property must already be filled by then.
 */
using Svelto.IoC;
using UnityEngine;

public sealed class MachineTeleportData : MonoBehaviour
{
	public GameObject ExplosionPrefab;

	[Inject]
	internal MachineTeleporter machineTelport { private get; set; }

	private void Start()
	{
		machineTelport.deadCubeProtonumPrefab = ExplosionPrefab;
	}
}
