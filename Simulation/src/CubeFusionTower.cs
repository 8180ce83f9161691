/*
 * Gives each tower its own copies of the friendly and enemy materials and shows one set or the
 * other.
 */
using UnityEngine;

public sealed class CubeFusionTower : MonoBehaviour
{
	private MeshRenderer _renderer;

	public Material[] friendlyMaterials;

	public Material[] enemyMaterials;

	private void Awake()
	{
		CreateMaterialInstances();
		_renderer = GetComponentInChildren<MeshRenderer>();
	}

	/// <summary>
	/// Destroys the material copies made in Awake.
	/// </summary>
	private void OnDestroy()
	{
		for (int i = 0; i < friendlyMaterials.Length; i++)
		{
			Destroy(friendlyMaterials[i]);
			Destroy(enemyMaterials[i]);
		}
	}

	/// <summary>
	/// Clones the assigned materials so that changes stay on this instance; enemyMaterials must be
	/// at least as long as friendlyMaterials.
	/// </summary>
	private void CreateMaterialInstances()
	{
		for (int i = 0; i < friendlyMaterials.Length; i++)
		{
			friendlyMaterials[i] = new Material(friendlyMaterials[i]);
			enemyMaterials[i] = new Material(enemyMaterials[i]);
		}
	}

	public void SwitchColours(bool localPlayerOnAttackerTeam)
	{
		if (localPlayerOnAttackerTeam)
		{
			_renderer.materials = friendlyMaterials;
		}
		else
		{
			_renderer.materials = enemyMaterials;
		}
	}
}
