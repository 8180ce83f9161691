/// <summary>
/// Which view the squad panel shows: the owner's (or no squad yet) or a member's.
/// </summary>
internal enum PlatoonUiState
{
	CreateOrOwner,
	Member
}
