/*
 * Only holds a prefab reference assigned in the inspector; its Awake does nothing.
 */
using UnityEngine;

public sealed class ConsolePrefabHolder:MonoBehaviour
{	
	
	public GameObject prefab;
	
	void Awake()
	{		
	}
	
}
