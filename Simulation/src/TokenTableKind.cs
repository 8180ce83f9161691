/// <summary>
/// The table a metadata token points into: the token's top byte, kept in place (a value is a
/// multiple of 0x01000000). Callers only mask ids into it.
/// </summary>
internal enum TokenTableKind
{
}
