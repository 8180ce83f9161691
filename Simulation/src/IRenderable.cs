/// <summary>
/// A component that plays enter and exit animations and stops them.
/// </summary>
internal interface IRenderable : Svelto.ES.Legacy.IComponent
{
	void PlayEnterAnimation();
	void PlayExitAnimation();
	void StopAnimation();
}
