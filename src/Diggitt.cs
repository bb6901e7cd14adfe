/*
 * Holds one attribute value as an integer index, checked when constructed, with a derived score
 * and with equality, hashing and text all based on that index.
 */
using System;
using UnityEngine;

public class Diggitt
{
    // CONSTANTS ===============================================================

    public const int MinIndex = 1;
    public const int MaxIndex = 6;


    // MEMBER VARIABLES ========================================================

    private int _index;


    // CONSTRUCTORS ============================================================

    public Diggitt(int InitIndex)
    {
        // Accepts 0 through MaxIndex; 0 is the value the other classes treat as an empty
        // attribute.
        if (InitIndex < 0 || InitIndex > MaxIndex)
            throw new Exception("Index out of bounds");

        _index = InitIndex;
    }

    public Diggitt(Diggitt ExistingDiggitt)
    {
        _index = ExistingDiggitt._index;
    }


    // PROPERTIES ==============================================================

    public int Index { get { return _index; } }

    public int Score
    {
        get
        {
            // Index 0 scores nothing; otherwise the score falls as the index rises, e.g. index 1
            // gives 7 and index 6 gives 2.
            if (_index == 0)
                return 0;

            return 8 - _index;
        }
    }


    // OVERRIDES ===============================================================

    public static bool operator ==(Diggitt a, Diggitt b)
    { return a.Index == b.Index; }

    public static bool operator !=(Diggitt a, Diggitt b)
    { return !(a == b); }

    /// <summary>
    /// Equal only to another Diggitt with the same index, which keeps it consistent with the hash
    /// code below.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj != null && obj is Diggitt)
            return this == ((Diggitt)obj);

        return false;
    }

    public override int GetHashCode()
    { return Index.GetHashCode(); }

    public override string ToString()
    { return _index.ToString().Trim(); }
}
