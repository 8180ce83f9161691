/// <summary>
/// Initializes with an int id and a Svelto UnityEnginesRoot.
/// </summary>
internal interface IInitializable
{
	void Initialize(int id, Svelto.ES.UnityEnginesRoot enginesRoot);
}
