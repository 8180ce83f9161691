/// <summary>
/// Supplies a string name through its one method.
/// </summary>
internal interface INameProvider
{
	string GetName();
}
