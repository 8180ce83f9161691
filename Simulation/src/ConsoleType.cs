/// <summary>
/// Picks which of two consoles is meant, the depot or the tech tree.
/// </summary>
public enum ConsoleType
{
	Depot,
	TechTree
}
