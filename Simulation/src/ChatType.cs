/// <summary>
/// Chat channel kinds: global, team, platoon and three separate friend conversations.
/// </summary>
public enum ChatType
{
	Global,
	Team,
	Platoon,
	Friend1,
	Friend2,
	Friend3
}
