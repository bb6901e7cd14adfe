using System.Collections.Generic;

/// <summary>
/// The other part of Triplitt: building a trio from three Ellitts, and equality that also holds
/// for a missing (null) trio.
/// </summary>
public partial class Triplitt
{
    public Triplitt(Ellitt Ellitt1, Ellitt Ellitt2, Ellitt Ellitt3)
        : base(new List<Ellitt> { Ellitt1, Ellitt2, Ellitt3 })
    {
        AnalyzeResults();
    }

    // Two missing trios are equal and a missing trio differs from any trio; otherwise trios
    // compare as groups, ignoring order and selection state.
    public static bool operator ==(Triplitt Trip1, Triplitt Trip2)
    {
        if (((object)Trip1 == null) || ((object)Trip2 == null))
        {
            return ((object)Trip1 == null) && ((object)Trip2 == null);
        }

        return (Groupitt)Trip1 == (Groupitt)Trip2;
    }

    public static bool operator !=(Triplitt Trip1, Triplitt Trip2)
    { return !(Trip1 == Trip2); }
}
