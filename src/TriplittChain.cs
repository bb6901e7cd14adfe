using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A TriplittChain is an ordered collection of Triplitts.
/// </summary>
public class TriplittChain
{
    public List<Triplitt> Triplitts;
    public TriplittChain()
    {
        Triplitts = new List<Triplitt>();
    }

    public TriplittChain(List<Triplitt> TriplittList)
    {
        Triplitts = new List<Triplitt>();
        foreach (Triplitt t in TriplittList)
        {
            // Each Triplitt is copied, so chains do not share Triplitts with their sources.
            Triplitts.Add(new Triplitt(t));
        }
    }
    public TriplittChain(Triplitt NewHeadLink, TriplittChain ExistingChain)
        : this(ExistingChain)
    {
        // The new head link is inserted without a copy, unlike the links of the existing chain.
        Triplitts.Insert(0, NewHeadLink);
    }

    public TriplittChain(TriplittChain ExistingTriplittChain)
        : this(ExistingTriplittChain.Triplitts)
    {
    }

    // Add the score of each Triplitt in the Chain
    public int Score
    {
        get
        {
            if (Triplitts == null) return 0; else
                return Triplitts.Select (t => t.Score).Sum();
        }
    }
    // Get the final Triplitt in the Chain
    public Triplitt LastLink
    {
        get
        {
            // Throws on an empty chain.
            return Triplitts[Triplitts.Count - 1];
        }
    }
}
