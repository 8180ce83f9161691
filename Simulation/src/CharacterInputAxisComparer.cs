/*
 * Lets CharacterInputAxis keys be compared by value and hashed by their integer value, as a struct
 * comparer.
 */
using System.Collections.Generic;

public struct CharacterInputAxisComparer : IEqualityComparer<CharacterInputAxis>
{
    public bool Equals(CharacterInputAxis x, CharacterInputAxis y)
    {
        return x == y;
    }

    public int GetHashCode(CharacterInputAxis axis)
    {
        return (int)axis;
    }
}
