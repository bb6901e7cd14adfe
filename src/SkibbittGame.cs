using System;
using System.Collections.Generic;
using System.Linq;

namespace SkibbittGame
{
public enum GameMode { Tutorial, SinglePlayer, Daily, Tournament, Quick }
public enum PuzzleDifficulty { Tutorial = 0, Easy = 1, Standard = 2, Expert = 3 }

// Game class
public class SkibbittGame
{
    public const int DefaultNumberOfRounds = 3;
    public const int DefaultEllittsAddedPerRound = 2;
    protected int _ellittsAddedPerRound;
    protected int _numberOfRounds;
    protected Groupitt _group;                      // This group contains all the possible tiles, including hidden ones.
    protected int _zeroBasedCurrentRound;           // Which Round am I currently playing?
    protected TriplittChain _selectedTrips;         // The Triplitts that I've selected each round.
    protected TriplittChain _bestChain;             // The highest scoring chain of Triplitts for this puzzle.
    public List<GameRound> GameRounds;      // The list of GameRounds.
    public Groupitt Workspace;              // The 3 Ellitts that are currently evaluated as a potential Triplitt.
    public List<Triplitt> Bookmarks;        // List of Triplitts that the player wants to save.
    public List<PackagedPuzzle> Puzzles;
    public int CurrentPuzzleIndex;
    public GameMode Mode;
    public PuzzleDifficulty Difficulty;

    public SkibbittGame()
        : this(DefaultEllittsAddedPerRound, DefaultNumberOfRounds)
    {
    }

    public SkibbittGame(int InitEllittsAddedPerRound)
        : this(InitEllittsAddedPerRound, DefaultNumberOfRounds)
    {
    }

    public SkibbittGame(int InitEllittsAddedPerRound, int InitNumberOfRounds)
    {
        _ellittsAddedPerRound = InitEllittsAddedPerRound;
        _numberOfRounds = InitNumberOfRounds;
        Initialize(false);
    }

    public SkibbittGame(bool TutorialMode)
    {
        _ellittsAddedPerRound = 1;
        _numberOfRounds = DefaultNumberOfRounds;
        Initialize(TutorialMode);
    }
    public SkibbittGame(GameMode Mode, PuzzleDifficulty Difficulty, List<PackagedPuzzle> PuzzleData)
    {
        this.Mode = Mode;
        this.Difficulty = Difficulty;
        // Difficulty doubles as the tile count added per round: Easy adds 1, Expert adds 3;
        // Tutorial adds 1, as the tutorial game does.
        _ellittsAddedPerRound = Math.Max((int)Difficulty, 1);
        _numberOfRounds = DefaultNumberOfRounds;
        // Invalid puzzles are dropped; if none remain a puzzle is generated instead of loaded.
        Puzzles = PuzzleData.Where(p => p.IsValidPuzzle).ToList();
        CurrentPuzzleIndex = 0;
        if (Puzzles.Count == 0)
            Initialize(this.Mode == GameMode.Tutorial);
        else
            Reset();
    }
    public int CurrentRound
    {
        get { return _zeroBasedCurrentRound + 1; }
    }

    public int EllittsAddedPerRound
    {
        get { return _ellittsAddedPerRound; }
    }

    public int NumberOfRounds
    {
        get { return _numberOfRounds; }
    }

    public int EllittsPerRound
    {
        get { return Triplitt.EllittsPerTriplitt + _ellittsAddedPerRound; }
    }

    public bool IsComplete
    {
        get {
            // Becomes true once the last round's pick moves the index past the final round.
            return (_zeroBasedCurrentRound == NumberOfRounds);
        }
    }
    public int Score
    {
        get
        {
            if (_selectedTrips == null) return 0; else
                return _selectedTrips.Score;
        }
    }

    public TriplittChain BestChain
    {
        get { return _bestChain; }
    }

    public TriplittChain SelectedTriplitts
    {
        get
        {
            return _selectedTrips;
        }
    }

    public Groupitt Tileset
    {
        get { return _group; }
    }

    public bool CanAcceptWorkspace
    {
        get
        {
            if (Workspace.IsTriplitt)
            {
                // The Workspace must be among the current round's tiles, and no dummy tile may be
                // part of it.
                if (GameRounds[_zeroBasedCurrentRound].AvailableTiles.Contains(Workspace))
                {
                    if (!Workspace.Ellitts.Contains(Ellitt.Dummy))
                    {
                        return true;
                    }
                } 
            }
            return false;
        }
    }
    /// <summary>  
    ///   A GAME OF SKIBBITT -- A PUZZLE HAS BEEN SELECTED.
    ///   
    /// Isolate a TriplittChain that is a possible game.
    /// A possible game has:  
    ///  - a TriplittChain with a score greater than zero
    ///  - a Skibbitt
    ///  - one & only one TriplittChain with the high score
    ///  - a sequence
    /// </summary>  
    private void Initialize(bool TutorialMode)
    {
        Deckitt deck = new Deckitt();

        // Store the subset of puzzle tiles in an object
        // we can assign to the game Tileset property. We build
        // and split this until we have a possible game that we
        // can provide the user. It requires at least one Triplitt
        // have a score greater than 0, and a skibbitt. The player
        // is also disappointed if by chance they can solve it without
        // entering the highest scoring answer, so we test for that here.
        Groupitt possibleTiles;

        // All the TriplittChains we can make from this set of tiles.
        List<TriplittChain> chains = new List<TriplittChain>();
        int possibleSkibbittChains, bestScore;
        bool possibleFormatFound = false;

        if (TutorialMode)
        {
            deck.CreateTutorialDeckitt();
        }

        _selectedTrips = new TriplittChain();
        _bestChain = new TriplittChain();

        // Loops until a dealt set passes every test; no attempt limit exists, so a deck that never
        // yields one keeps this running.
        while (!possibleFormatFound)
        {
            // Deal a group of tiles, with the potential for adding more tiles per triplitt
            // during later rounds of the game. We'll need to weed them out if they don't
            // form skibbittchains.
            possibleTiles = new Groupitt(deck.GetNextNEllitts(EllittsPerRound + (EllittsAddedPerRound * (NumberOfRounds - 1))));
            // Every chain holds one Triplitt per round, so each chain has exactly NumberOfRounds
            // links.
            chains = GetTriplittChains(possibleTiles, EllittsPerRound);

            // For starters, this group of tiles needs at least one skibbitt. Count the skibbitts.
            possibleSkibbittChains = chains.Where(l => l.LastLink.IsSkibbitt).Count();

            if (possibleSkibbittChains > 0)
            {
                // Is there a top score?
                bestScore = chains.Where(l => l.LastLink.IsSkibbitt)
                    .Select(c => c.Score)
                    .Max();

                if (bestScore > 0)
                {
                    // How many skibbitt chains reach the top score?
                    possibleSkibbittChains = chains.Where(c => (c.Score == bestScore) && c.LastLink.IsSkibbitt)
                        .Count();

                    if (possibleSkibbittChains > 0)
                    {  
                        // Is the highest scoring chain unique? We need exactly 1.
                        _group = new Groupitt(possibleTiles);
                        // The index checks on Triplitts[0..2] assume three rounds; a chain with
                        // fewer links throws here.
                        possibleSkibbittChains = chains.Where(c => (c.Score == bestScore) && (c.Triplitts[0].Score > 0) && (c.Triplitts[0].Score < c.Triplitts[1].Score) && (c.Triplitts[1].Score < c.Triplitts[2].Score) && c.LastLink.IsSkibbitt)
                            .Count();

                        if (possibleSkibbittChains == 1)
                        {   // Is the highest scoring chain without an immediately obvious "next" possibility?
                            // This includes wanting the chain to be in order from low to high.    
                            TriplittChain possibleBest = chains.Where(c => (c.Score == bestScore) && (c.Triplitts[0].Score > 0) && (c.Triplitts[0].Score < c.Triplitts[1].Score) && (c.Triplitts[1].Score < c.Triplitts[2].Score) && c.LastLink.IsSkibbitt)
                                                     .FirstOrDefault();

                            // Rejects the puzzle if any chain could open with a group scoring at
                            // least as high as the best chain's second or third link, or could
                            // take a second link that matches its third.
                            int numCompetingChoices1 = chains.Where(c => c.Triplitts[0].Score >= possibleBest.Triplitts[1].Score).Count(),
                                numCompetingChoices2 = chains.Where(c => c.Triplitts[0].Score >= possibleBest.Triplitts[2].Score).Count(),
                                numCompetingChoices3 = chains.Where(c => c.Triplitts[1].Score >= possibleBest.Triplitts[2].Score).Count();

                            // Only accept the chain if no other chain competes with its links
                            if (numCompetingChoices1 == 0 && numCompetingChoices2 == 0 && numCompetingChoices3 == 0) 
                            {
                                _bestChain = new TriplittChain(possibleBest);
                                possibleFormatFound = true;
                                if (TutorialMode) Mode = GameMode.Tutorial;
                                else Mode = GameMode.SinglePlayer;
                                Difficulty = (PuzzleDifficulty)EllittsAddedPerRound;
                                // Packages the generated puzzle so that Reset can rebuild the game
                                // from Puzzles like a loaded one.
                                Puzzles = new List<PackagedPuzzle> { new PackagedPuzzle(EllittsAddedPerRound, _group, _bestChain) };
                                CurrentPuzzleIndex = 0;
                            }
                        }
                    }
                }
            }
        }
        // Reset overwrites _group and _bestChain from Puzzles[CurrentPuzzleIndex], so Puzzles must
        // already be filled.
        Reset();
    }

    private static List<TriplittChain> GetTriplittChains(Groupitt Group, int EllittsPerRound)
    {
        List<TriplittChain> chains = new List<TriplittChain>();
        List<Triplitt> triplitts;

        // Base case: once the group fits in one round, each possible Triplitt ends a chain of
        // length one.
        if (Group.Count <= EllittsPerRound)
        {
            triplitts = Group.GetPossibleTriplitts();

            foreach (Triplitt t in triplitts)
            {
                chains.Add(new TriplittChain(new List<Triplitt> { t }));
            }
        }
        else
        {
            // The first EllittsPerRound tiles form this round; the rest are kept for later rounds.
            Groupitt g1 = Group.Subset(0, EllittsPerRound - 1);
            Groupitt g2 = Group.Subset(EllittsPerRound, Group.Count - 1);

            triplitts = g1.GetPossibleTriplitts();

            foreach (Triplitt t in triplitts)
            {
                // The chosen Triplitt is carried into the next round's pool, as in play, where the
                // last pick joins the new tiles.
                List<TriplittChain> childChains = GetTriplittChains(t + g2, EllittsPerRound);

                foreach (TriplittChain tc in childChains)
                {
                    chains.Add(new TriplittChain(t, tc));
                }
            }
        }
        return chains;
    }

    /// <summary>
    /// Clears all progress and bookmarks, then rebuilds rounds from the current packaged puzzle.
    /// </summary>
    public void Reset()
    {
        _zeroBasedCurrentRound = 0;
        _selectedTrips = new TriplittChain();
        Workspace = new Groupitt();
        Bookmarks = new List<Triplitt>();
        _group = new Groupitt(Puzzles[CurrentPuzzleIndex].DealtTiles);
        _bestChain = new TriplittChain(Puzzles[CurrentPuzzleIndex].BestChain);
        CreateGameRounds();
    }

    private void CreateGameRounds()
    {
        GameRounds = new List<GameRound>();
        Triplitt t;

        for(int r = 0; r < _numberOfRounds; r++)
        {
            GameRounds.Add(new GameRound());

            GameRounds[r].RoundNumber = r + 1;
            GameRounds[r].AvailableTiles = GetGroupittForRound(GameRounds[r].RoundNumber);
            GameRounds[r].AvailableTiles.DeselectAll();
            t = null;

            // did you select a Triplitt for this round yet?
            if (r < _selectedTrips.Triplitts.Count)
            {
                t = _selectedTrips.Triplitts[r];

                // highlight selected tiles
                t.SelectAll();
            }
            GameRounds[r].SelectedTriplitt = t;

            if (!(t is null))
            {
                // dim non-selected tiles
                foreach (Ellitt el in GameRounds[r].AvailableTiles.Ellitts)
                {
                    if (t.Contains(el))
                    {
                        el.Select();
                    }
                    else
                    {
                        el.Deactivate();
                    }
                }
            }

            // keep track of the best was round r and show it once the game is complete.
            GameRounds[r].BestTriplitt = BestChain.Triplitts[r];
            foreach(Ellitt el in GameRounds[r].BestTriplitt.Ellitts)
            {
                el.Select();
            }
        }
    }

    /// <summary>
    /// Get the Groupitt for a round, which includes any Ellitts
    /// available to select for that round and the previously solved
    /// Triplitts.
    /// </summary>
    public Groupitt GetGroupittForRound(int RoundNumber)
    {
        Groupitt tileset = new Groupitt();
        int i = RoundNumber - 1;

        // Round 1 holds tiles 0..EllittsPerRound-1 only; later rounds hold their new tiles plus
        // the previous pick.
        if (i == 0)
        {
            tileset = _group.Subset(0, EllittsPerRound - 1);
        }
        else if (i > 0)
        {
            // all previously solved rounds that we've calculated
            // to the current round
            if (i <= _zeroBasedCurrentRound)
            {
                // Only rounds already reached can include the previous pick; later rounds show
                // just their new tiles.
                tileset = _selectedTrips.Triplitts[i - 1];
            }
            // and the current round.
            if (i < _numberOfRounds)
            {
                // Round 2 with defaults: first = 5, so tiles 5..6; round 3: first = 7, so tiles
                // 7..8.
                int first = EllittsPerRound + ((i - 1) * EllittsAddedPerRound);
                tileset = _group.Subset(first, first + EllittsAddedPerRound - 1) + tileset;
            }
        }
        return tileset;
    }

    public Groupitt GetCurrentGroupitt()
    {
        return GetGroupittForRound(CurrentRound);
    }

    public bool SelectEllitt(Ellitt el)
    {
        bool changed = false;
        if (Workspace.Ellitts.Contains(el))
        {
            changed = RemoveEllittFromWorkspace(el);
        }
        else
        {
            for (int i = 0; i < GameRounds.Count; i++)
            {
                // Only tiles in the current round or later can be picked; earlier rounds are
                // fixed.
                if (GameRounds[i].AvailableTiles.Ellitts.Contains(el) && (i >= _zeroBasedCurrentRound))
                {
                    changed = AddEllittToWorkspace(el);
                }
            }
        }
        return changed;
    }
    /// <summary>
    /// Add an Ellitt to the Workspace and select it in the
    /// current and later rounds.
    /// </summary>
    public bool AddEllittToWorkspace(Ellitt el)
    {
        bool changed = false;
        // The Workspace keeps a selected copy, so the round tiles stay separate objects and are
        // marked selected one by one.
        Ellitt copy = new Ellitt(el);
        copy.Select();
        if (Workspace.Ellitts.Count < Triplitt.EllittsPerTriplitt)
        {
            if (!Workspace.Ellitts.Contains(el))
            {
                Workspace.Ellitts.Add(copy);
                for (int i = _zeroBasedCurrentRound; i < GameRounds.Count; i++)
                {
                    if (GameRounds[i].AvailableTiles.Ellitts.Contains(el))
                    {
                        int j = GameRounds[i].AvailableTiles.Ellitts.IndexOf(el);
                        GameRounds[i].AvailableTiles.Ellitts[j].Select();
                        changed = true;
                    }
                }
            }
        }
        return changed;
    }
           
    public bool RemoveEllittFromWorkspace(Ellitt el)
    {
        bool removed = false;
        
        if (Workspace.Ellitts.Contains(el))
        {
            int i = Workspace.Ellitts.IndexOf(el);
            Workspace.Ellitts.RemoveAt(i);
            for (int j = _zeroBasedCurrentRound; j < GameRounds.Count; j++)
            {
                if (GameRounds[j].AvailableTiles.Ellitts.Contains(el))
                {
                    i = GameRounds[j].AvailableTiles.Ellitts.IndexOf(el);
                    GameRounds[j].AvailableTiles.Ellitts[i].Deselect();
                    removed = true;
                }
            }
        }
        return removed;
    }

    public bool AcceptWorkspace()
    {
        // If the Workspace holds an acceptable Triplitt, add it to the Triplitts list,
        // clear the workspace and move to the next set.
        bool changed = false;

        if (CanAcceptWorkspace)
        {
            changed = Select(new Triplitt(Workspace.Ellitts[0], Workspace.Ellitts[1], Workspace.Ellitts[2]));
            Workspace = new Groupitt();
        }
        return changed;
    }

    // The player selected a Triplitt from the list of available Triplitts
    public bool Select(Triplitt SelectedTriplitt)
    {
        bool changed = false;
        // Checks the Workspace, not SelectedTriplitt, so a call with nothing acceptable in the
        // Workspace does nothing.
        if (CanAcceptWorkspace)
        {
           foreach (Ellitt el in GameRounds[_zeroBasedCurrentRound].AvailableTiles.Ellitts)
            {
                if (SelectedTriplitt.Ellitts.Contains(el))
                {
                    el.Select();
                }
                else
                {
                    el.Deactivate();
                }
            }

            Triplitt Copy = new Triplitt(SelectedTriplitt);

            foreach (Ellitt el in Copy.Ellitts)
            {
                el.Select();
            }
            
            _selectedTrips.Triplitts.Add(Copy);

            GameRounds[_zeroBasedCurrentRound].SelectedTriplitt = new Triplitt(Copy);

            // The index moves before the next round is prepared, so the next round receives the
            // pick just made.
            _zeroBasedCurrentRound++;

            // if you did not just complete the final round of play,
            // setup the tiles for the next round
            if (_zeroBasedCurrentRound < GameRounds.Count)
            {
                // The pick joins the next round's tiles, which are then shown deselected.
                GameRounds[_zeroBasedCurrentRound].AvailableTiles = GameRounds[_zeroBasedCurrentRound].AvailableTiles + SelectedTriplitt;
                foreach (Ellitt el in GameRounds[_zeroBasedCurrentRound].AvailableTiles.Ellitts)
                {
                    el.Deselect();
                }
            }
            changed = true;
        }
        return changed;
    }

    public bool Undo()
    {
        return Undo(1);
    }
    public bool Undo(int NumberOfRounds)
    {
        bool changed = false;

        for (int i = 0; i < NumberOfRounds; i++)
        {
            if (_zeroBasedCurrentRound > 0)
            {
                _zeroBasedCurrentRound--;
                // After the decrement, the index points at the last pick, so that pick is removed
                // and rounds are rebuilt from the picks left.
                _selectedTrips.Triplitts.RemoveAt(_zeroBasedCurrentRound);
                CreateGameRounds();
                changed = true;
            }
        }
        // Any partial Workspace from the round being left is cleared.
        if (changed) Workspace = new Groupitt();
        return changed;
    }
    public bool AddBookmark(Triplitt Trip)
    {
        bool added = false;
        // Contains relies on the Triplitt's equality, so a duplicate, as that equality sees it, is
        // not added again.
        if (!Bookmarks.Contains(Trip))
        {
            Bookmarks.Add(Trip);
            added = true;
        }
        return added;
    }

    public bool RemoveBookmark(Triplitt Trip)
    {
        bool removed = false;
        if (Bookmarks.Contains(Trip))
        {
            int n = Bookmarks.IndexOf(Trip);
            Bookmarks.RemoveAt(n);
            removed = true;
        }
        return removed;
    }
}
}
