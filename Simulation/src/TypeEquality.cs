/*
 * Compares two types by structure. By-ref, pointer and array wrappers must match on both sides,
 * arrays also by rank, and they are peeled off recursively. Generic types are reduced to their
 * definitions before the final check. So List<int>[] equals List<string>[], while int[] and int[,]
 * differ.
 */
using System;

static class TypeEquality
{
    public static bool AreTypesEqual(Type left, System.Type match)
    {
        if(left == match)
            return true;

        // Two nulls have already returned true above, so a single null here means the types are
        // unequal.
        if(left == null || match == null)
            return false;

        if(left.IsByRef)
        {
            if(!match.IsByRef)
                return false;
            return AreTypesEqual(left.GetElementType(), match.GetElementType());
        }
        if(match.IsByRef)
            return false;

        if(left.IsPointer)
        {
            if(!match.IsPointer)
                return false;
            return AreTypesEqual(left.GetElementType(), match.GetElementType());
        }
        if(match.IsPointer)
            return false;

        if(left.IsArray)
        {
            if(!match.IsArray)
                return false;

            if(left.GetArrayRank() != match.GetArrayRank())
                return false;

            return AreTypesEqual(left.GetElementType(), match.GetElementType());
        }

        if(match.IsArray)
            return false;

        if(left.IsGenericType && !left.IsGenericTypeDefinition)
            left = left.GetGenericTypeDefinition();

        if(match.IsGenericType && !match.IsGenericTypeDefinition)
            match = match.GetGenericTypeDefinition();


        if(left == match)
            return true;

        return false;
    }
}
