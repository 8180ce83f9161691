using Svelto.DataStructures;
using UnityEngine;

/// <summary>
/// One physics module of a built machine: the cube transforms it holds, its rigid body and the
/// root object the module hangs under.
/// </summary>
internal sealed class CharacterView
{
	public readonly FasterList<Transform> transforms;

	public readonly GameObject machineRoot;

	public Rigidbody rigidBody;

	public CharacterView(FasterList<Transform> transforms, GameObject machineRoot)
	{
		this.transforms = transforms;
		this.machineRoot = machineRoot;
	}
}
