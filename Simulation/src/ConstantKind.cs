/// <summary>
/// The kind tag a versioned handle carries beside its version; callers only store and hand it back.
/// </summary>
internal enum ConstantKind
{
}
