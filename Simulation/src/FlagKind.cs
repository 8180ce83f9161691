/// <summary>
/// Who owns a machine slot.
/// </summary>
internal enum FlagKind
{
    None
}
