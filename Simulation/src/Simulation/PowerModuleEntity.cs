/*
 * Component of a power module cube: holds its owner and its cube hash code (the cube type id), set
 * by the machine builder before the entity is built.
 */
using UnityEngine;

namespace Simulation
{
	public sealed class PowerModuleEntity : MonoBehaviour
	{
		public int ownerId { get; private set; }

		public uint cubeHashCode { get; private set; }

		public void SetOwner(int owner)
		{
			ownerId = owner;
		}

		public void SetCubeHashCode(uint hashCode)
		{
			cubeHashCode = hashCode;
		}
	}
}
