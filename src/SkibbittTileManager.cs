using System;
using UnityEngine;

/// <summary>
/// Loads four sprite sets from Resources once, through the static constructor, and serves them by
/// index. Each lookup returns null when the index is out of range.
/// </summary>
public static class SkibbittTileManager
{
    static SkibbittTileManager()
    {
        LoadTiles();
    }

    private static Sprite[] SkibbittTiles; // 3x7 tiles, with 7-tile offsets for different modifiers
    private static Sprite[] RatingStars;
    public static Sprite[] Fireworks;
    public static Sprite[] SocialMediaIcons;


    private static void LoadTiles()
    {
        // The null checks make repeat calls cheap, since a set that is already loaded is not
        // loaded again.
        if (SkibbittTiles == null)
        {
            SkibbittTiles = Resources.LoadAll<Sprite>("Images/GameTiles");
        }
        if (RatingStars == null)
        {
            RatingStars = Resources.LoadAll<Sprite>("Images/Stars");
        }
        if (Fireworks == null)
        {
            Fireworks = Resources.LoadAll<Sprite>("Images/Fireworks");
        }
        if (SocialMediaIcons == null)
        {
            SocialMediaIcons = Resources.LoadAll<Sprite>("Images/Buttons/SocialMedia");
        }
    }

    public static Sprite GetSkibbittTile(int ColorIndex, int ShapeIndex, int LetterIndex)
    {
        return GetSkibbittTile(new Ellitt(ColorIndex, ShapeIndex, LetterIndex));
    }

    public static Sprite GetSkibbittTile(Ellitt El)
    {
        // Index = color×147 + shape×21 + letter + state×7. For example, color 1, shape 2, letter 3
        // and state 1 give 147 + 42 + 3 + 7 = 199.
        int Location = El.Color.Index * 21 * 7 + El.Shape.Index * 21 + El.Letter.Index + (int)(El.State) * 7;
        if (Location >= 0 && Location < SkibbittTiles.Length)
        {
            return SkibbittTiles[Location];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Valid indexes run from 0 to the number of loaded star sprites minus 1.
    /// </summary>
    public static Sprite GetRatingStar(int RatingIndex)
    {
        if (RatingIndex >= 0 && RatingIndex < RatingStars.Length)
        {
            return RatingStars[RatingIndex];
        }
        else
        {
            return null;
        }
    }
}
