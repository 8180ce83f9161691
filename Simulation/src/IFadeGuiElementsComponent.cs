/*
 * Component whose alpha can be read and set, with a speed for fading it away.
 */
using Svelto.ES.Legacy;

public interface IFadeGuiElementsComponent : IComponent
{
	float GetFadeAwaySpeed();

	float GetCurrentAlpha();

	void SetCurrentAlpha(float p0);
}
