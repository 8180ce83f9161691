/// <summary>
/// How a target slot refers to its value: as an array element, by reference or through a pointer.
/// </summary>
internal enum TargetInfo
{
    Array,
    ByRef,
    Pointer
}
