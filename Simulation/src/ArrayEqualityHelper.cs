/// <summary>
/// Compares two int arrays: the same reference, including both null, counts as equal; one null or a
/// length difference counts as unequal; otherwise every element must match.
/// </summary>
internal static class ArrayEqualityHelper {
    public static bool AreEqual(int[] first, int[] second) {
        if (first == second) {
            return true;
        }
        if (first == null || second == null) {
            return false;
        }
        if (first.Length != second.Length) {
            return false;
        }
        for (int i = 0; i < first.Length; i++) {
            if (first[i] != second[i]) {
                return false;
            }
        }
        return true;
    }
}
