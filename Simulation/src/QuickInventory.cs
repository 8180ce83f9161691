/*
 * Declares an empty sealed class with no members or behavior.
 */
using UnityEngine;

public sealed class QuickInventory
{

}
