/*
 * Caches rigidbodies by target type and class id, creating each type's inner map on its first
 * registration; registering the same pair again replaces the stored body.
 */
using System.Collections.Generic;
using UnityEngine;

class RigidbodyRegistry
{
	private Dictionary<TargetType, Dictionary<int, Rigidbody>> cachedRigidbodies = new Dictionary<TargetType, Dictionary<int, Rigidbody>>(new TargetTypeComparer());

	public void Register(TargetType targetType, int classID, Rigidbody rb)
	{
		if (!cachedRigidbodies.ContainsKey(targetType))
		{
			cachedRigidbodies[targetType] = new Dictionary<int, Rigidbody>();
		}
		cachedRigidbodies[targetType][classID] = rb;
	}

	public void Unregister(TargetType targetType, int classID)
	{
		cachedRigidbodies[targetType].Remove(classID);
	}

	/// <summary>
	/// Throws KeyNotFoundException if the type or class id was never registered; Unregister throws
	/// the same way for an unknown type.
	/// </summary>
	public Rigidbody Get(TargetType targetType, int classID)
	{
		return cachedRigidbodies[targetType][classID];
	}
}
