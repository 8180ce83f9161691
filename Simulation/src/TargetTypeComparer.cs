using System.Collections.Generic;

/// <summary>
/// Compares target types by value without boxing, for dictionaries keyed by target type.
/// </summary>
internal struct TargetTypeComparer : IEqualityComparer<TargetType>
{
    public bool Equals(TargetType first, TargetType second)
    {
        return first == second;
    }

    public int GetHashCode(TargetType targetType)
    {
        return (int)targetType;
    }
}
