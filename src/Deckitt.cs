/*
 * Builds a deck holding every Ellitt combination of Diggitt indexes and shuffles it through the
 * base Groupitt. It deals by walking positions in order and recording each dealt position in
 * _selectedIndexes. When every position has been dealt, ResetDeckitt clears that record and
 * reshuffles, so the deck refills itself.
 */
using System.Collections.Generic;

public class Deckitt : Groupitt
{
    /// <summary>
    /// Holds the dealt positions, which are matched against the loop counter in GetNextEllitt, so
    /// they are places in the current order.
    /// </summary>
    protected List<int> _selectedIndexes;

    public Deckitt() : base(GenerateAllEllittCombos())
    {
        ResetDeckitt();
    }

    public Deckitt(Deckitt ExistingDeckitt) : base(ExistingDeckitt)
    {
        ResetDeckitt();
    }

    private void ResetDeckitt()
    {
        _selectedIndexes = new List<int>();
        Shuffle();
    }

    /// <summary>
    /// Three nested loops from Diggitt.MinIndex to MaxIndex produce every ordered triple, so the
    /// deck size is the range length cubed; a range of 6, for example, gives 216.
    /// </summary>
    protected static List<Ellitt> GenerateAllEllittCombos()
    {
        List<Ellitt> AllEllittCombos = new List<Ellitt>();

        for (int i = Diggitt.MinIndex; i <= Diggitt.MaxIndex; i++)
        {
            for (int j = Diggitt.MinIndex; j <= Diggitt.MaxIndex; j++)
            {
                for (int k = Diggitt.MinIndex; k <= Diggitt.MaxIndex; k++)
                {
                    Ellitt NewEllitt = new Ellitt(i, j, k);
                    AllEllittCombos.Add(NewEllitt);
                }
            }
        }

        return AllEllittCombos;
    }

    /// <summary>
    /// Replaces the shuffled order so that the six listed positions come first, followed by every
    /// other index in ascending order. _selectedIndexes is left untouched.
    /// </summary>
    public void CreateTutorialDeckitt()
    {
        // This forces the selection of a chain of 3 monobitts, followed by a chain of 5 burp bitts, followed by a terminating
        // chain of a monobitt followed by two skibbitts

        List<int> TutorialIndexes = new List<int>() { 0, 163, 197, 14, 86, 172 };

        _indexes = new List<int>();
        foreach(int i in TutorialIndexes) 
            _indexes.Add(i);

        for(int i = 0; i < Ellitts.Count; i++)
        {
            if (!TutorialIndexes.Contains(i))
                _indexes.Add(i);
        }
    }

    public bool Select(int Index)
    {
        bool Selected = false;

        if (Index >= 0 && Index < _indexes.Count)
        {
            if (_selectedIndexes.Count == _ellits.Count)
                ResetDeckitt();

            if (!_selectedIndexes.Contains(Index))
            {
                _selectedIndexes.Add(Index);
                Selected = true;
            }
        }

        return Selected;
    }

    public Ellitt GetNextEllitt()
    {
        return GetNextEllitt(true);
    }

    /// <summary>
    /// Returns the Ellitt at the first position not yet dealt. With MarkAsSelected false it only
    /// peeks, so repeated calls return the same Ellitt.
    /// </summary>
    public Ellitt GetNextEllitt(bool MarkAsSelected)
    {
        Ellitt NextEllitt = new Ellitt(1, 1, 1);
        bool DoneGrabbingEllitt = false;
        int Counter = 0;

        if (_selectedIndexes.Count >= _ellits.Count)
            ResetDeckitt();

        while (Counter < _indexes.Count && !DoneGrabbingEllitt)
        {
            if (!_selectedIndexes.Contains(Counter))
            {
                DoneGrabbingEllitt = true;
                NextEllitt = ElementAt(Counter);

                if (MarkAsSelected)
                    Select(Counter);
            }

            Counter++;
        }

        return NextEllitt;
    }

    public List<Ellitt> GetNextNEllitts(int Count)
    {
        List<Ellitt> NextEllitts = new List<Ellitt>();

        // Reshuffles up front when the batch would reach the end of the deck, as with 5 left and
        // Count 5. That way any batch no larger than the deck comes from a single shuffle.
        if (_selectedIndexes.Count + Count >= _ellits.Count)
            ResetDeckitt();

        for(int i = 0; i < Count; i++)
        {
            NextEllitts.Add(GetNextEllitt());
        }

        return NextEllitts;
    }
}
