/// <summary>
/// Pairs a name with an ApplicationModel client state.
/// </summary>
internal struct NamedKind
{
	public string Name;
	public ApplicationModel.ClientState Kind;
}
