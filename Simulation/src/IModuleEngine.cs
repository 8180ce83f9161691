/// <summary>
/// A Svelto node engine that can be given a ModuleType.
/// </summary>
internal interface IModuleEngine : Svelto.ES.INodeEngine<Svelto.ES.INode>, Svelto.ES.IEngine, Svelto.ES.INodeEngine
{
	void SetModuleType(ModuleType moduleType);
}
