/*
 * Creates a machine's physics group from the given transforms and cubes at the given position,
 * offset and rotation. It then attaches motor, jet and hover-blade audio components to the game
 * object behind the view's coh component.
 */
using Svelto.DataStructures;
using Svelto.Factories;
using UnityEngine;

internal static class MachineFactory
{
	public static CharacterView CreateMachine(MachineViewContext context, FasterList<Transform> transforms, FasterList<Cube> cubes, Vector3 position, Vector3 offset, Quaternion rotation, IMonoBehaviourFactory monoBehaviourFactory, IWorldGrid worldGrid, TargetType targetType)
	{
		CharacterView machine = PhysicsGroupUtility.CreatePhysicsGroup(transforms, cubes, position, offset, rotation, worldGrid, targetType);
		// Audio is added only after the physics group exists, because the components go onto that
		// view's game object.
		AddAudioComponents(monoBehaviourFactory, machine, ref context);
		return machine;
	}

	private static void AddAudioComponents(IMonoBehaviourFactory factory, CharacterView machine, ref MachineViewContext context)
	{
		GameObject gameobject = ((Component)(machine.rigidBody)).gameObject;
		// Each component is created through the factory's Build call, whose delegate calls
		// AddComponent; all three land on the same game object.
		factory.Build<MachineMotorAudio>( delegate
		{
			return (MachineMotorAudio)(gameobject.AddComponent<MachineMotorAudio>());
		} );
		factory.Build<MachineJetAudio>( delegate
		{
			return (MachineJetAudio)(gameobject.AddComponent<MachineJetAudio>());
		} );
		factory.Build<MachineHoverBladeAudio>( delegate
		{
			return (MachineHoverBladeAudio)(gameobject.AddComponent<MachineHoverBladeAudio>());
		} );
	}
}
