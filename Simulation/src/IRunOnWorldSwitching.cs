/*
 * World-switch step with a Priority, a fade flag and a Duration, run through Execute.
 */
using Svelto.ES.Legacy;

public interface IRunOnWorldSwitching : IComponent
{
	bool FadeIn { get; }

	int Priority { get; }

	float Duration { get; }

	void Execute(bool p0);
}
