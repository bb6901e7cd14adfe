/// <summary>
/// Holds a round's number, available tiles, and selected and best triplitts.
/// </summary>
public class GameRound
{
    public int RoundNumber = 0;
    public Groupitt AvailableTiles = new Groupitt();
    public Triplitt SelectedTriplitt;
    public Triplitt BestTriplitt;

    public GameRound()
    {
    }
}
