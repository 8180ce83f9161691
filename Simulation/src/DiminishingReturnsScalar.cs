/*
 * Computes the average bonus scale per item for a given item count, and stores it as the last
 * computed value. The first numValidItems items count fully. Items up to numItemsMinScale fall
 * linearly from diminishingReturnsStart to diminishingReturnsScale and are summed as a trapezoid.
 * Every item beyond that counts at diminishingReturnsScale.
 */
using System;
using UnityEngine;

/// <summary>
/// Used to manage the diminishing returns on bonuses off of each item from random drops
/// </summary>
[System.Serializable]
public sealed class DiminishingReturnsScalar
{
    public float diminishingReturnsScale;												///< Scale of item when past max valid items

    public int numValidItems = 4;														///< Num equipped items which don't suffer from diminishing returns
    public int numItemsMinScale = 12;													///< Num equipped items before diminishing returns reaches minimum.

    public float diminishingReturnsStart = 1.0f;										///< starting dminishing returns value for the last valid item.
    [System.NonSerialized]public float diminishingReturnsValue = 1.0f;					///< Current diminishing returns value for the last item equipped.
    
    // Functions
    public float CalculateDiminishingReturnsScale(int numTotalItems)
    {
        float total = 0.0f;
        
        if (numTotalItems > numValidItems)
        {
            total += numValidItems;

            int numItemsNearMin = numItemsMinScale - numValidItems;
            
            if (numTotalItems > numItemsMinScale)
            {
                // The full ramp adds a trapezoid plus the flat tail. Example: with 4 valid items,
                // a minimum at 12, a start of 1, a scale of 0.5 and 16 items, the total is 4 + 2 +
                // 4 + 2 = 12, and 12 / 16 gives 0.75.
                total += numItemsNearMin * (diminishingReturnsStart - diminishingReturnsScale) * 0.5f + numItemsNearMin * diminishingReturnsScale;

                int numItemsMinScaleItems = numTotalItems - numItemsMinScale;
                total += numItemsMinScaleItems * diminishingReturnsScale;
            }
            else
            {
                int itemsNearMin = numTotalItems - numValidItems;

                // Partial ramp example with the same settings and 8 items: the fraction is 4/8 =
                // 0.5, the last item's scale is 0.75, 3.5 is added, and 7.5 / 8 gives 0.9375.
                float percentNearMin = (float)itemsNearMin / numItemsNearMin;
                float lastItemScale = (diminishingReturnsStart - percentNearMin * (diminishingReturnsStart - diminishingReturnsScale));
                total += itemsNearMin * (diminishingReturnsStart - lastItemScale) * 0.5f + itemsNearMin * lastItemScale;
            }
        }
        else
        {
            total += numTotalItems;
        }

        // With zero items this is a float 0/0, which produces NaN.
        diminishingReturnsValue = total / numTotalItems;
        return diminishingReturnsValue;
    }
}
