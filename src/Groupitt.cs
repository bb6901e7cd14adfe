/*
 * Holds a collection of Ellitts plus a separate list of positions that sets the order in which
 * ElementAt reads them, so Shuffle can reorder access without moving the stored items. The
 * constructors, and the methods that build new groups from existing ones, copy each Ellitt, so
 * changes to a result do not reach the source. Equality ignores order and compares Ellitts by
 * value. Other helpers search, combine, subtract and slice groups, and list three-member Triplitt
 * combinations. The bulk selection methods change the stored Ellitts in place.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class Groupitt
{
    // MEMBER VARIABLES ========================================================

    protected List<Ellitt> _ellits;
    /// <summary>
    /// Holds a permutation of 0 to Count-1; ElementAt(i) returns _ellits[_indexes[i]].
    /// </summary>
    protected List<int> _indexes;


    // CONSTRUCTORS ============================================================

    public Groupitt() : this(new List<Ellitt>()) { }

    /// <summary>
    /// Copies each Ellitt and starts with the identity order 0, 1, 2, and so on.
    /// </summary>
    public Groupitt(List<Ellitt> InitEllitts)
    {
        _ellits = new List<Ellitt>();
        foreach (Ellitt ellit in InitEllitts)
            _ellits.Add(new Ellitt(ellit));

        _indexes = GenerateIndexList(_ellits.Count, 0);
    }

    /// <summary>
    /// Keeps the source's current order, including any shuffle.
    /// </summary>
    public Groupitt(Groupitt ExistingGroupitt)
    {
        _ellits = new List<Ellitt>();
        foreach (Ellitt ellit in ExistingGroupitt._ellits)
            _ellits.Add(new Ellitt(ellit));

        _indexes = new List<int>();
        foreach (int i in ExistingGroupitt._indexes)
            _indexes.Add(i);
    }


    // PROPERTIES ==============================================================

    public int Count { get { return _ellits.Count; } }

    public bool IsTriplitt
    {
        get
        {
            // List.Contains uses Ellitt.Equals, so any all-zero Ellitt, not just Dummy itself,
            // stops the group from counting.
            if (Count == Triplitt.EllittsPerTriplitt && !Ellitts.Contains(Ellitt.Dummy))
            {
                return true;
            }
            
            return false;
        }
    }

    public List<Ellitt> Ellitts { get { return _ellits; } }


    // UTILITIES ===============================================================

    private List<int> GenerateIndexList(int Count, int StartingElement)
    {
        List<int> output = new List<int>();
        int index = StartingElement;

        if (Count > 0)
            for (int i = 0; i < Count; i++)
            {
                output.Add(index % Count);
                index++;
            }

        return output;
    }


    // STATIC OPERATORS ========================================================

    public static Groupitt operator + (Groupitt Group1, Groupitt Group2)
    {
        List<Ellitt> SumList = new List<Ellitt>();

        foreach (Ellitt ellit in Group1._ellits)
        {
            SumList.Add(ellit);
        }

        foreach (Ellitt ellit in Group2._ellits)
        {
            if (!SumList.Contains(ellit))
                SumList.Add(ellit);
        }

        return new Groupitt(SumList);
    }

    public static bool operator ==(Groupitt Group1, Groupitt Group2)
    {
        bool Ans = true;

        // Null on either side, even on both, gives false rather than throwing.
        if (((object)Group1 == null) || ((object)Group2 == null))
        {
            Ans = false;
        }

        else
        {
            if (Group1.Ellitts.Count != Group2.Ellitts.Count)
            {
                Ans = false;
            }

            else
            {
                // Order is ignored: the counts must match and each of Group2's Ellitts must equal
                // some Ellitt in Group1, so {A, B} equals {B, A}.
                foreach (Ellitt g in Group2._ellits)
                {
                    if (!Group1.Contains(g))
                        Ans = false;
                }
            }
        }

        return Ans;
    }

    public static bool operator != (Groupitt Group1, Groupitt Group2)
    { return !(Group1 == Group2); }

    public override bool Equals(object obj)
    {
        bool ret = false;

        if (obj != null && (obj is Groupitt || obj is Triplitt))
            return this == ((Groupitt)obj);

        return ret;
    }

    /// <summary>
    /// A sum does not depend on order, matching the order-blind equality above.
    /// </summary>
    public override int GetHashCode()
    { return _ellits.Select(e => e.GetHashCode()).Sum(); }

    public Ellitt ElementAt(int Index)
    {
        // The bounds check uses the stored count, then the position goes through _indexes, so
        // after Shuffle the same argument can return a different Ellitt.
        if (Index < 0 || !(Index < _ellits.Count))
            throw new Exception("Index out of bounds for Groupitt");

        return _ellits[_indexes[Index]];
    }


    // OTHER METHODS ===========================================================

    public int IndexOf(Ellitt MatchEllitt)
    {
        return _ellits.IndexOf(MatchEllitt);
    }

    // Note: This returns a copy of the subset, not references to the Ellitts themselves
    public Groupitt Subset(int IndexStart, int IndexEnd)
    {
        List<Ellitt> Output = new List<Ellitt>();

        int StartIndex = IndexStart;
        int EndIndex = IndexEnd;

        // Both ends are clamped and inclusive: on five Ellitts, Subset(-2, 9) copies positions 0
        // to 4; a start past the end gives an empty group.
        if (IndexStart < 0) StartIndex = 0;
        if (IndexEnd >= _ellits.Count) EndIndex = _ellits.Count - 1;

        for (int i = StartIndex; i <= EndIndex; i++)
        {
            Output.Add(new Ellitt(_ellits[i]));
        }

        return new Groupitt(Output);
    }

    // Note: This returns a copy of the subset, not references to the Ellitts themselves
    public Groupitt NetOut(Triplitt Eliminate)
    {
        return NetOut((Groupitt)Eliminate);
    }

    // Note: This returns a copy of the subset, not references to the Ellitts themselves
    public Groupitt NetOut(Groupitt Eliminate)
    {
        List<Ellitt> Output = new List<Ellitt>();

        // Drops every Ellitt that equals, by value, any Ellitt in Eliminate, duplicates included.
        foreach (Ellitt ellit in _ellits)
        {
            if (!Eliminate._ellits.Contains(ellit))
                Output.Add(new Ellitt(ellit));
        }

        return new Groupitt(Output);
    }


    // HELPER METHODS ==========================================================

    public void Shuffle()
    {
        System.Random RNG = new System.Random();

        // Draws from a rotation of the positions; because each drawn entry is removed, every
        // position lands in _indexes exactly once.
        List<int> IndexCopy = GenerateIndexList(Count, RNG.Next(Ellitts.Count));
        
        int RandIndex;

        for (int i = 0; i < _indexes.Count; i++)
        {
            RandIndex = RNG.Next(IndexCopy.Count - 1);
            _indexes[i] = IndexCopy[RandIndex];
            IndexCopy.RemoveAt(RandIndex);
        }
    }

    public List<Triplitt> GetPossibleTriplitts()
    {
        List<Triplitt> Output = new List<Triplitt>();

        if (_ellits.Count >= Triplitt.EllittsPerTriplitt)
        {
            // The indexes rise strictly, i < j < k, so each combination of stored positions
            // appears at most once and in storage order; the stored Ellitts are passed on without
            // copying.
            for (int i = 0; i < _ellits.Count - Triplitt.EllittsPerTriplitt + 1; i++)
            {
                for (int j = i + 1; j < _ellits.Count - Triplitt.EllittsPerTriplitt + 2; j++)
                {
                    for (int k = j + 1; k < _ellits.Count; k++)
                    {
                        Output.Add(new Triplitt(_ellits[i], _ellits[j], _ellits[k]));
                    }
                }
            }
        }

        return Output;
    }

    public bool Contains(Ellitt ComparisonEllitt)
    {
        bool Ans = false;
        int index = 0;

        while (index < _ellits.Count && !Ans)
        {
            if (_ellits[index] == ComparisonEllitt)
                Ans = true;

            index++;
        }

        return Ans;
    }

    public bool Contains(Groupitt ComparisonGroupitt)
    {
        // An empty group counts as not contained; otherwise every one of its Ellitts must be
        // found.
        bool ret = (ComparisonGroupitt.Ellitts.Count > 0);

        foreach (Ellitt ComparisonEllitt in ComparisonGroupitt.Ellitts)
        {
            ret = ret && Contains(ComparisonEllitt);
        }

        return ret;
    }

    /// <summary>
    /// Ellitt.Select moves only Normal Ellitts, so Inactive and already Selected ones stay as they
    /// are.
    /// </summary>
    public void SelectAll()
    {
        foreach (Ellitt ellit in Ellitts)
        {
            ellit.Select();
        }
    }

    public void DeselectAll()
    {
        foreach (Ellitt ellit in Ellitts)
        {
            ellit.Deselect();
        }
    }

    public void DeactivateAll()
    {
        foreach (Ellitt ellit in Ellitts)
        {
            ellit.Deactivate();
        }
    }
}
