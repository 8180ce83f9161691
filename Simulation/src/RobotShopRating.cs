/*
 * Colours a row of star sprites so the first N take the rated colour and the rest the unrated one,
 * with N a score rounded to a whole number.
 */
using System.Collections.Generic;
using UnityEngine;

public class RobotShopRating : MonoBehaviour
{
    public List<UISprite> Stars;

    /// <summary>
    /// Each channel is divided by 255 to map 0–255 values into Color's 0–1 range.
    /// </summary>
    internal static Color ratedColor = new Color(252f / 255f, 131f / 255f, 20f / 255f);
    internal static Color unRatedColor = Color.black;

    public void Set(double value) 
    {
        // Rounds to the nearest int, e.g. 3.4 gives 3; the result must not exceed the star count
        // or the first loop in SetScore indexes past the list.
        int rating = Mathf.RoundToInt((float)value);
        SetScore(Stars, rating);
    }

    public static void SetScore(List<UISprite> _stars, int rating) 
    {
        int i;
        for (i = 0; i < rating; i++)
            _stars[i].color = ratedColor;

        // Continues from where the first loop stopped; a rating of 0 or less leaves i at 0, so
        // every star turns unrated.
        for (; i < _stars.Count; i++)
            _stars[i].color = unRatedColor;
    }
}
