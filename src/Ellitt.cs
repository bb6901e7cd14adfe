/*
 * Represents one item as three Diggitts, one per category (color, shape, letter), plus a selection
 * state. Each Diggitt sits at the list position matching its DiggittCategory value. Every index
 * passes through the Diggitt constructor, so out-of-range values throw. Equality and hashing
 * compare the three indexes by value, which lets list searches find matching Ellitts through
 * Equals. The static constructor builds Dummy, an all-zero Ellitt, and the shared name table that
 * ToString uses to turn indexes into words. State changes go through methods that report whether
 * anything changed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Ellitt
{
    // ENUMS ===================================================================

    public enum DiggittCategory { Color = 0, Shape = 1, Letter = 2 };

    public enum SelectionState { Normal, Selected, Inactive };


    // CONSTANTS ===============================================================

    public const int DiggittsPerEllitt = 3;

    /// <summary>
    /// All three indexes are 0; because equality is by value, any all-zero Ellitt matches it.
    /// </summary>
    public static Ellitt Dummy;

    
    // MEMBER VARIABLES ========================================================

    protected static Dictionary<int, Dictionary<int, string>>  LookupTable;

    /// <summary>
    /// Constructors fill it with three entries in Color, Shape, Letter order, and GetDiggitt
    /// indexes it by category number, so a list assigned through Diggitts must keep that order and
    /// length.
    /// </summary>
    protected List<Diggitt> _diggitts;
    protected SelectionState _state;


    // CONSTRUCTORS ============================================================

    static Ellitt()
    {
        Dummy = new Ellitt(0, 0, 0);
        InitializeLookupTables();
    }

    public Ellitt() : this(0, 0, 0) { }

    public Ellitt(int ColorIndex, int ShapeIndex, int LetterIndex)
    {
        _diggitts = new List<Diggitt>();
        _diggitts.Add(new Diggitt(ColorIndex));
        _diggitts.Add(new Diggitt(ShapeIndex));
        _diggitts.Add(new Diggitt(LetterIndex));

        _state = SelectionState.Normal;
    }

    /// <summary>
    /// Builds new Diggitts from the source's values and copies its state, so later state changes to
    /// one Ellitt do not reach the other.
    /// </summary>
    public Ellitt(Ellitt ExistingEllitt)
    {
        _diggitts = new List<Diggitt>();
        _diggitts.Add(new Diggitt(ExistingEllitt.Color));
        _diggitts.Add(new Diggitt(ExistingEllitt.Shape));
        _diggitts.Add(new Diggitt(ExistingEllitt.Letter));

        _state = ExistingEllitt._state;
    }


    // PROPERTIES ==============================================================

    public Diggitt Color { get { return GetDiggitt(DiggittCategory.Color); } }

    public Diggitt Shape { get { return GetDiggitt(DiggittCategory.Shape); } }

    public Diggitt Letter { get { return GetDiggitt(DiggittCategory.Letter); } }

    public SelectionState State
    {
        get { return _state; }
        set { _state = value; }
    }

    public bool IsActive
    { get { return _state != SelectionState.Inactive; } }

    public bool IsSelected
    { get { return _state == SelectionState.Selected; } }

    public List<Diggitt> Diggitts
    {
        get { return _diggitts; }
        set { _diggitts = value; }
    }

    /// <summary>
    /// Joins each Diggitt's index in list order, e.g. color 1, shape 4, letter 0 gives "140".
    /// </summary>
    public string Combination
    {
        get
        {
            string Combo = "";

            foreach (Diggitt d in _diggitts)
            {
                Combo += d.ToString();
            }

            return Combo;
        }
    }


    // UTILITIES ===============================================================

    private static void InitializeLookupTables()
    {
        LookupTable = new Dictionary<int, Dictionary<int, string>>();
        
        // Colors
        LookupTable.Add(0, new Dictionary<int, string>());
        LookupTable[0].Add(0, "Colorless");
        LookupTable[0].Add(1, "Red");
        LookupTable[0].Add(2, "Orange");
        LookupTable[0].Add(3, "Yellow");
        LookupTable[0].Add(4, "Green");
        LookupTable[0].Add(5, "Blue");
        LookupTable[0].Add(6, "Purple");

        // Shapes
        LookupTable.Add(1, new Dictionary<int, string>());
        LookupTable[1].Add(0, "Shapeless");
        LookupTable[1].Add(1, "Circle");
        LookupTable[1].Add(2, "Digon");
        LookupTable[1].Add(3, "Dome");
        LookupTable[1].Add(4, "Square");
        LookupTable[1].Add(5, "Pentagon");
        LookupTable[1].Add(6, "Hexagon");

        // Letters
        LookupTable.Add(2, new Dictionary<int, string>());
        LookupTable[2].Add(0, "Blank");
        LookupTable[2].Add(1, "A");
        LookupTable[2].Add(2, "B");
        LookupTable[2].Add(3, "C");
        LookupTable[2].Add(4, "D");
        LookupTable[2].Add(5, "E");
        LookupTable[2].Add(6, "F");
    }

    public static bool IsValidDiggittCategory(DiggittCategory Category)
    {
        return IsValidDiggittCategory((int)Category);
    }

    public static bool IsValidDiggittCategory(int Category)
    {
        if (Category >= 0 && Category <= 2)
            return true;

        return false;
    }


    // OVERRIDES ===============================================================

    public static bool operator == (Ellitt E1, Ellitt E2)
    {
        return ((E1.Color == E2.Color) && (E1.Shape == E2.Shape) && (E1.Letter == E2.Letter));
    }

    public static bool operator != (Ellitt E1, Ellitt E2)
    {
        return !(E1 == E2);
    }

    public override bool Equals(object obj)
    {
        if (obj != null && obj is Ellitt)
            return this == ((Ellitt)obj);

        return false;
    }

    /// <summary>
    /// An int hashes to itself, so indexes 2, 3, 4 give 2 + 30 + 400 = 432; with indexes at most 6,
    /// each combination gets a distinct value.
    /// </summary>
    public override int GetHashCode()
    { return Color.GetHashCode() + (10 * Shape.GetHashCode()) + (100 * Letter.GetHashCode()); }


    // OTHER METHODS ===========================================================

    public Diggitt GetDiggitt(DiggittCategory Category)
    {
        return GetDiggitt((int)Category);
    }

    public Diggitt GetDiggitt(int Category)
    {
        // The length is checked before the category, so a short or missing list reports itself
        // rather than failing on the list index.
        if (_diggitts == null || _diggitts.Count < DiggittsPerEllitt)
        {
            throw new Exception("Diggitts not initialized in Ellitt");
        }

        if (!IsValidDiggittCategory(Category))
        {
            throw new Exception("Invalid Diggitt category");
        }

        // The category number doubles as the list position.
        return _diggitts[Category];
    }

    /// <summary>
    /// Only an Inactive Ellitt changes, back to Normal; the return value tells whether it did.
    /// </summary>
    public bool Activate()
    {
        bool ret = false;

        if (_state == SelectionState.Inactive)
        {
            _state = SelectionState.Normal;
            ret = true;
        }

        return ret;
    }

    /// <summary>
    /// Works from Normal and from Selected, so a selection is lost on deactivation.
    /// </summary>
    public bool Deactivate()
    {
        bool ret = false;

        if (_state != SelectionState.Inactive)
        {
            _state = SelectionState.Inactive;
            ret = true;
        }

        return ret;
    }

    /// <summary>
    /// Inactive and already Selected Ellitts are left alone and return false.
    /// </summary>
    public bool Select()
    {
        bool ret = false;

        if (_state == SelectionState.Normal)
        {
            _state = SelectionState.Selected;
            ret = true;
        }

        return ret;
    }

    public bool Deselect()
    {
        bool ret = false;

        if (_state == SelectionState.Selected)
        {
            _state = SelectionState.Normal;
            ret = true;
        }

        return ret;
    }

    /// <summary>
    /// Flips between Normal and Selected; an Inactive Ellitt stays as it is and returns false.
    /// </summary>
    public bool Toggle()
    {
        bool ret = false;

        if (_state != SelectionState.Inactive)
        {
            if (_state == SelectionState.Normal)
                _state = SelectionState.Selected;

            else
                _state = SelectionState.Normal;

            ret = true;
        }

        return ret;
    }

    public override string ToString()
    {
        return ToString(false, false);
    }

    public string ToString(bool IncludeCombination)
    {
        return ToString(IncludeCombination, false);
    }

    /// <summary>
    /// With indexes 1, 4, 0 this gives "Red Square", or "Red Square Blank" with zero values, and
    /// "Red Square (140)" with the combination. An all-zero Ellitt yields "Empty" only when zero
    /// values are requested, otherwise an empty string.
    /// </summary>
    public string ToString(bool IncludeCombination, bool IncludeZeroValues)
    {
        string Output = "";

        if (Color.Index == 0 && Shape.Index == 0 && Letter.Index == 0)
        {
            if (IncludeZeroValues)
                Output = "Empty ";
        }

        else
        {
            for (int i = 0; i < _diggitts.Count; i++)
            {
                // The loop position serves as the category number, so each Diggitt is named from
                // the table for its position; indexes missing from a table are skipped.
                if (LookupTable.ContainsKey(i))
                {
                    if (LookupTable[i].ContainsKey(_diggitts[i].Index))
                    {
                        if (_diggitts[i].Index > 0 || (_diggitts[i].Index == 0 && IncludeZeroValues))
                        {
                            Output += LookupTable[i][_diggitts[i].Index] + " ";
                        }
                    }
                }
            }
        }


        if (IncludeCombination)
        {
            Output += "(" + Combination + ")";
        }

        // Trim removes the trailing space left after the last name.
        return Output.Trim();
    }
}
