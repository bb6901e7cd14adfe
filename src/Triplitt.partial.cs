using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A Triplitt is a group of 3 Ellitts that form a category for scoring
/// points and use up an Available tile.
/// </summary>
public partial class Triplitt : Groupitt
{
    public enum GroupCategory { None = -1, Set, Run, Skip }
    public const int EllittsPerTriplitt = 3;
    public static Triplitt Dummy;  // make a Triplitt that consists of dummy ellitts for error handling
    public static Dictionary<string, GroupCategory> CategoryLookup;
    public static Dictionary<GroupCategory, int> CategoryScores;
    public static Dictionary<int, Dictionary<string, string>> MatchNames;
    public static Dictionary<int, string> TriplittNames;
    public static Dictionary<int, int> TriplittScores;
    private List<GroupCategory> _groupResults;

    // Construct a Dummy Triplitt
    static Triplitt()
    {
        // Static constructor: sets up the shared lookup tables before any Triplitt is used.
        Dummy = new Triplitt(Ellitt.Dummy, Ellitt.Dummy, Ellitt.Dummy);
        InitializeLookupTables();
    }
    public Triplitt(Triplitt ExistingTriplitt)
        : base(ExistingTriplitt)
    {
        AnalyzeResults();
    }

    public int Score
    {
        get
        {
           return CalculateScore();
        }
    }

    public GroupCategory ColorCategory
    {
        get
        {
            AnalyzeResults();
            return _groupResults[0];
        }
    }

    public GroupCategory ShapeCategory
    {
        get
        {
            AnalyzeResults();
            return _groupResults[1];
        }
    }

    public GroupCategory LetterCategory
    {
        get
        {
            AnalyzeResults();
            return _groupResults[2];
        }
    }

    // Get a single Category's rating by index
    // 0==Color 1==Shape 2==Letter 3==Group
    // The index of the lookup table is 1-based so
    // just do the plus 1 automatically for the caller.
    // All other callers can use a zero-indexed list.
    public int GetRating(int Category)
    {
        int rating = -1;
        AnalyzeResults();
        switch (Category)
        {
            case 0:
                rating = (int)ColorCategory;
                break;
            case 1:
                rating = (int)ShapeCategory;
                break;
            case 2:
                rating = (int)LetterCategory;
                break;
            case 3:
                // Count of matched categories minus one, so after the +1 below it returns 0 to 3
                // matches.
                rating = _groupResults.Where(r => r != GroupCategory.None).Count() - 1;
                break;
            default:
                rating = -1;
                break;
        }
        // Maps None(-1), Set, Run, Skip to 0..3.
        rating++;
        return rating;
    }

    public string GroupType
    {
        get
        {
            AnalyzeResults();
            string returnVal = "";
            int numberOfScoringCategories = _groupResults.Where(r => r != GroupCategory.None).Count();
            // empty Triplitts return 0 which could be valid for a puzzle
            // but the table does not support showing it.
            if ((numberOfScoringCategories == 0) || (numberOfScoringCategories >= TriplittNames.Count))
            {
                returnVal = "Ribbitt"; // The worst Triplitt!
            }
            else
            {
                returnVal = TriplittNames[numberOfScoringCategories];
            }
            return returnVal;
        }
    }

    public bool IsSkibbitt
    {
        get
        {
            AnalyzeResults();
            int n = _groupResults.Where(r => r != GroupCategory.None).Count();
            // A Skibbitt matches a category in all three of colour, shape and letter.
            return (n == 3);
        }
    }

    /// <summary>
    /// Initialize constant tables. It's used for categorizing results
    /// and scoring.
    /// </summary>
    private static void InitializeLookupTables()
    {
        // What key indicates a category?
        CategoryLookup = new Dictionary<string, GroupCategory>();
        // Keys are the three sorted diggitt indexes joined together. Sets are equal, runs are
        // consecutive, skips step by two.
        CategoryLookup.Add("111", GroupCategory.Set);
        CategoryLookup.Add("222", GroupCategory.Set);
        CategoryLookup.Add("333", GroupCategory.Set);
        CategoryLookup.Add("444", GroupCategory.Set);
        CategoryLookup.Add("555", GroupCategory.Set);
        CategoryLookup.Add("666", GroupCategory.Set);
        CategoryLookup.Add("123", GroupCategory.Run);
        CategoryLookup.Add("234", GroupCategory.Run);
        CategoryLookup.Add("345", GroupCategory.Run);
        CategoryLookup.Add("456", GroupCategory.Run);
        CategoryLookup.Add("135", GroupCategory.Skip);
        CategoryLookup.Add("246", GroupCategory.Skip);

        // What's the score for matching a category?
        CategoryScores = new Dictionary<GroupCategory, int>();
        CategoryScores.Add(GroupCategory.Set, 25);
        CategoryScores.Add(GroupCategory.Run, 50);
        CategoryScores.Add(GroupCategory.Skip, 75);

        // What are the names for Ribbitt-yibbitt-bibbitt-skibbitts?
        TriplittNames = new Dictionary<int, string>();
        TriplittNames.Add(0, "Ribbitt");
        TriplittNames.Add(1, "Yibbitt");
        TriplittNames.Add(2, "Bibbitt");
        TriplittNames.Add(3, "Skibbitt");

        // What's the bonus on a Triplitt basis?
        TriplittScores = new Dictionary<int, int>();
        TriplittScores.Add(0, 0);
        TriplittScores.Add(1, 100);
        TriplittScores.Add(2, 200);
        TriplittScores.Add(3, 400);
        MatchNames = new Dictionary<int, Dictionary<string, string>>();

        // What are the names for matching categories?
        MatchNames.Add(0, new Dictionary<string, string>());
        MatchNames[0].Add("111", "Cherry");
        MatchNames[0].Add("222", "Apricot");
        MatchNames[0].Add("333", "Lemon");
        MatchNames[0].Add("444", "Lime");
        MatchNames[0].Add("555", "Juniper");
        MatchNames[0].Add("666", "Plum");
        MatchNames[0].Add("123", "Red-Shifted");
        MatchNames[0].Add("234", "Prismatic");
        MatchNames[0].Add("345", "Spectral");
        MatchNames[0].Add("456", "Blue-Shifted");
        MatchNames[0].Add("135", "Primary");
        MatchNames[0].Add("246", "Secondary");

        MatchNames.Add(1, new Dictionary<string, string>());
        MatchNames[1].Add("111", "Bullseyed");
        MatchNames[1].Add("222", "Coin-Flipped");
        MatchNames[1].Add("333", "Vaulted");
        MatchNames[1].Add("444", "Boxed");
        MatchNames[1].Add("555", "Birdhoused");
        MatchNames[1].Add("666", "Honeycombed");
        MatchNames[1].Add("123", "Rounded");
        MatchNames[1].Add("234", "Morphing");
        MatchNames[1].Add("345", "Transforming");
        MatchNames[1].Add("456", "Jagged");
        MatchNames[1].Add("135", "Odd");
        MatchNames[1].Add("246", "Even");

        MatchNames.Add(2, new Dictionary<string, string>());
        MatchNames[2].Add("111", "Attractive");
        MatchNames[2].Add("222", "Beautiful");
        MatchNames[2].Add("333", "Charming");
        MatchNames[2].Add("444", "Delightful");
        MatchNames[2].Add("555", "Elegant");
        MatchNames[2].Add("666", "Foxy");
        MatchNames[2].Add("123", "Alphabetical");
        MatchNames[2].Add("234", "Braced");
        MatchNames[2].Add("345", "Connected");
        MatchNames[2].Add("456", "Deft");
        MatchNames[2].Add("135", "Aced");
        MatchNames[2].Add("246", "Bold-Faced");
    }

    private static GroupCategory GetGroupCategory(string EllittKey)
    {
        GroupCategory returnVal = GroupCategory.None;

        // The lookup table is gone if you deserialized a Triplitt. It never got sent.
        if (CategoryLookup == null) InitializeLookupTables();
        if (CategoryLookup.ContainsKey(EllittKey))
        {
            returnVal = CategoryLookup[EllittKey];
        }
        return returnVal;
    }

    /// <summary>
    /// Iterate over the color, shape, and letter categories
    /// getting strings of the Diggitt indexes that make up the
    /// Ellitt so we can categorize it. 
    /// </summary>
    private void AnalyzeResults()
    {
        _groupResults = new List<GroupCategory>();

        for (int i = 0; i <= 2; i++)
        {
            _groupResults.Add(GetGroupCategory(GetEllittKey(i)));
        }
    }

    private string GetEllittKey(int Category)
    {
        string result = "";
        if (Ellitt.IsValidDiggittCategory(Category))
        {
            List<int> sortedKeys = _ellits
                .Select(e => e.GetDiggitt(Category).Index)
                .OrderBy(d => d)
                .ToList();
            // Sorting makes the key independent of tile order, so 3-1-2 forms key 123.
            foreach (int i in sortedKeys) result += i.ToString().Trim();
        }
        return result;
    }

    /// <summary>
    /// Compute the Score for the Triplitt.
    /// </summary>
    private int CalculateScore()
    {
        AnalyzeResults();
        int result = 0;
        int matchCount = _groupResults.Where(r => r != GroupCategory.None).Count();

        for (int i = 0; i < _groupResults.Count; i++)
        {
            if (CategoryScores.ContainsKey(_groupResults[i]))
            {
                // Each matched category earns its base score plus the diggitt scores of that
                // category for all three tiles.
                result = result + CategoryScores[_groupResults[i]] + _ellits.Select(e => e.GetDiggitt(i).Score).Sum();
            }
        }

        // Match-count bonus, e.g. a Skibbitt of Set, Run, Skip earns 25+50+75+400 plus the diggitt
        // scores.
        if (TriplittScores.ContainsKey(matchCount)) result += TriplittScores[matchCount];

        return result;
    }

    /// <summary>
    /// Returns the category's base score; None gives 0.
    /// </summary>
    public int GetCategoryBaseScore(GroupCategory Category)
    {
        int result = 0;

        if (CategoryScores.ContainsKey(Category))
        {
           result = CategoryScores[Category];
        }
        return result;
    }
 
    public override string ToString()
    {
       return ToString(false);
    }

    public string ToString(bool IncludeCombinations)
    {
        string result = "";

        AnalyzeResults();

        for (int i = 0; i < _groupResults.Count; i++)
        {
            if (MatchNames.ContainsKey(i))
            {
                string Key = GetEllittKey(i);

                if (MatchNames[i].ContainsKey(Key))
                {
                    result = result + MatchNames[i][Key] + " ";
                }
            }
        }

        result = result + GroupType;

        if (IncludeCombinations)
        {
            result = result.Trim();
            string delim = " (";
            foreach (Ellitt el in _ellits)
            {
                result = result + delim + el.Combination;
                delim = "-";
            }
            result = result + ")";
        }
        return result.Trim();
    }
}
