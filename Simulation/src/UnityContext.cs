/*
 * Forwards Unity's Awake to OnAwake, which every subclass must implement.
 */
using UnityEngine;

public abstract class UnityContext : MonoBehaviour
{
	private void Awake()
	{
		this.OnAwake();
	}

	protected abstract void OnAwake();
}
