/*
 * Input plugin that input components register and unregister with, run through Execute.
 */
using Svelto.ES.Legacy;

public interface IInputPlugin : IComponent
{
	void Execute();

	void RegisterComponent(IInputComponent p0);

	void UnregisterComponent(IInputComponent p0);
}
