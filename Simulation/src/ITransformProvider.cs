/// <summary>
/// Supplies a Unity Transform through its single method.
/// </summary>
internal interface ITransformProvider
{
	UnityEngine.Transform GetTransform();
}
