using UnityEngine;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.Factories;
using Svelto.IoC;

/// <summary>
/// Used for the object that is used as the cube in the Depot.
/// It is destroyed when going to Battle because it is unnecessary.
/// </summary>
public sealed class DestroyOnDummyCube : MonoBehaviour
{

}
