/*
 * Input component that receives the mouse wheel delta as a float.
 */
using Svelto.ES.Legacy;

public interface IHandleMouseWheel : IInputComponent, IComponent
{
	void HandleWheel(float p0);
}
