/*
 * Holds the shared game session in static state: the SkibbittGame core, the current mode and
 * difficulty, timing, drag state and a text action log that UI scripts read every frame.
 * CreateNewGame builds GameCore on a worker thread, then builds the tile lookup and only after
 * that flags the game as initialized. Most player actions delegate the rule change to GameCore,
 * write a log line and rebuild EllittLookup, so that GetEllitt keeps mapping tile IDs to the
 * board's current Ellitts. Completion handling in AcceptWorkspace feeds hint credits, achievements
 * and daily-puzzle records.
 */
using System.Collections.Generic;
using SkibbittGame;
using UnityEngine;
using System;
using System.Threading.Tasks;
using System.Linq;

public static class GameManager
{
    /// <summary>
    /// CreateNewGame replaces this instance as a whole, and the action methods dereference it
    /// without a null check.
    /// </summary>
    public static SkibbittGame.SkibbittGame GameCore;
    public static bool IsGeneratingNewGame;
    public static bool IsInitialized;
    public static string ActionLogText;
    public static int MaxBookmarks;
    /// <summary>
    /// Stores a DragStates value as an int, which GameRoundPanel compares against NotDragging to
    /// choose which subpanels to show.
    /// </summary>
    public static int DragState;
    public static float GameStartTime;
    public static TimeSpan GameEndTime;
    public static SkibbittGame.GameMode CurrentGameMode;
    public static SkibbittGame.PuzzleDifficulty CurrentDifficulty;
    public static bool IsSettingDifficulty;

    /// <summary>
    /// Maps the string IDs from GenerateTileID to Ellitts in GameCore. It is discarded and rebuilt
    /// after every change, so stale keys never survive.
    /// </summary>
    private static Dictionary<string, Ellitt> EllittLookup;

    // Constructor
    static GameManager()
    {
        MaxBookmarks = 10;
        IsGeneratingNewGame = false;
        IsInitialized = false;
        DragState = (int)DragStates.NotDragging;
        CurrentGameMode = SkibbittGame.GameMode.SinglePlayer;
        CurrentDifficulty = SkibbittGame.PuzzleDifficulty.Easy;
        IsSettingDifficulty = false;

        // The static constructor runs on first access to the class; passing true clears the log,
        // so it begins with this entry.
        LogAction("Generated game engine", true);
    }

    public static async void CreateNewGame(int Difficulty)
    {
        SocialMediaControl.ScreenshotHasBeenCaptured = false;

        // This is set synchronously, before the first await, so the wait panel can show from the
        // calling frame onward.
        IsGeneratingNewGame = true;
        HintManager.HintsActive = false;
        DragState = (int)DragStates.NotDragging;
        // Task.Yield hands control back to the caller immediately, and the rest of the method
        // continues later, resuming on Unity's main thread.
        await Task.Yield();

        // The branch below is chosen from the integer value of CurrentDifficulty.
        int _difficulty = (int)CurrentDifficulty;

        // Handle the tutorial mode
        if ((_difficulty < (int)SkibbittGame.PuzzleDifficulty.Easy) || (_difficulty > (int)SkibbittGame.PuzzleDifficulty.Expert))
        {
            // Any value outside the Easy to Expert range builds the tutorial board, and passing
            // true clears the action log.
            LogAction("Generated new tutorial board", true);
            // Task.Run builds the game on a thread-pool thread so frames keep running; GameCore is
            // assigned on that thread.
            await Task.Run(() => GameCore = new SkibbittGame.SkibbittGame(true));
        }
        else
        {
            string _difficultyText = "";

            switch (_difficulty)
            {
                case (int)SkibbittGame.PuzzleDifficulty.Easy:
                    _difficultyText = "Generated new Easy Mode puzzle";
                    break;
                case (int)SkibbittGame.PuzzleDifficulty.Standard:
                    _difficultyText = "Generated new Standard Mode puzzle";
                    break;
                case (int)SkibbittGame.PuzzleDifficulty.Expert:
                    _difficultyText = "Generated new Expert Mode puzzle";
                    break;
                default:
                    _difficultyText = "Initialized game engine";
                    break;
            }

            LogAction(_difficultyText, true);

            switch(CurrentGameMode) {
                case SkibbittGame.GameMode.Daily:
                    // Daily mode uses DBManager's puzzle for the current difficulty. If that
                    // package is not valid, it falls back to a game generated from the difficulty
                    // number alone.
                    PackagedPuzzle dailyPuzzle = DBManager.GetDailyPuzzle((int)CurrentDifficulty);
                    if (dailyPuzzle.IsValidPuzzle)
                    {
                        await Task.Run(() => GameCore = new SkibbittGame.SkibbittGame(CurrentGameMode, CurrentDifficulty, new List<PackagedPuzzle>() { dailyPuzzle }));
                    }
                    else
                    {
                        await Task.Run(() => GameCore = new SkibbittGame.SkibbittGame(_difficulty));
                    }
                    break;

                case SkibbittGame.GameMode.SinglePlayer:
                    // Single-player mode draws a random stored puzzle, with the same fallback to a
                    // generated game when the package is not valid.
                    PackagedPuzzle singlePlayerPuzzle = DBManager.GetRandomPuzzle(CurrentDifficulty);
                    if (singlePlayerPuzzle.IsValidPuzzle)
                    {
                        await Task.Run(() => GameCore = new SkibbittGame.SkibbittGame(CurrentGameMode, CurrentDifficulty, new List<PackagedPuzzle>() { singlePlayerPuzzle }));
                    }
                    else
                    {
                        await Task.Run(() => GameCore = new SkibbittGame.SkibbittGame(_difficulty));
                    }
                    break;

                default:
                    // Every other mode, such as Tournament, always generates its puzzle from the
                    // difficulty.
                    await Task.Run(() => GameCore = new SkibbittGame.SkibbittGame(_difficulty));
                    break;
            }
        }

        await Task.Yield();

        // The lookup is built before IsInitialized is set, so GetEllitt resolves tiles as soon as
        // the board counts as ready.
        CreateEllittLookup();

        await Task.Yield();

        IsInitialized = true;
        IsGeneratingNewGame = false;
        // The timer starts only after generation ends, so the wait time is not counted.
        GameStartTime = Time.time;
        AdManager.TriggerActivity();

        await Task.Yield();
    }

    public static Ellitt GetEllitt(int RoundNumber, int ColumnID, int PositionID)
    {
        // Callers get a new Ellitt built from Ellitt.Dummy when the lookup has not been built yet
        // or the key is absent.
        Ellitt el = new Ellitt(Ellitt.Dummy);
        // For example, (2, 0, 1) becomes "tile_2_0_1": round 2, the available-tiles column, row 1.
        string TileID = GenerateTileID(RoundNumber, ColumnID, PositionID);

        if (EllittLookup != null)
        {
            if (EllittLookup.ContainsKey(TileID))
            {
                el = EllittLookup[TileID];
            }
        }

        return el;
    }

    public static void CreateEllittLookup()
    {
        // The dictionary is rebuilt from scratch on each call, so removed tiles and reordered
        // bookmarks leave no stale keys.
        EllittLookup = new Dictionary<string, Ellitt>();
        int _roundNumber;
        int _columnIndex;
        string _tileID;

        // Initialize the lookup table with the Ellitts from the rounds
        for (int roundIndex = 0; roundIndex < GameCore.GameRounds.Count; roundIndex++)
        {
            // Round keys are 1-based, which leaves 0 for the workspace and -1 for bookmarks, so
            // the key groups cannot collide; Dictionary.Add would throw on a duplicate key.
            _roundNumber = roundIndex + 1;

            // Create the AvailableTiles entries (ColumnID = 0)
            for (int rowIndex = 0; rowIndex < GameCore.GameRounds[roundIndex].AvailableTiles.Ellitts.Count; rowIndex++)
            {
                _tileID = GenerateTileID(_roundNumber, 0, rowIndex);
                EllittLookup.Add(_tileID, GameCore.GameRounds[roundIndex].AvailableTiles.Ellitts[rowIndex]);
            }

            // Create the SelectedTriplitt entries (ColumnID = 1)
            if ((object)GameCore.GameRounds[roundIndex].SelectedTriplitt != null)
            {
                // The selected column is added only for rounds that already have a selection; the
                // object cast above makes that a plain reference null check.
                for (int rowIndex = 0; rowIndex < GameCore.GameRounds[roundIndex].SelectedTriplitt.Ellitts.Count; rowIndex++)
                {
                    _tileID = GenerateTileID(_roundNumber, 1, rowIndex);
                    EllittLookup.Add(_tileID, GameCore.GameRounds[roundIndex].SelectedTriplitt.Ellitts[rowIndex]);
                }
            }

            // Create the BestTriplitt entries (ColumnID = 2)
            for (int rowIndex = 0; rowIndex < GameCore.GameRounds[roundIndex].BestTriplitt.Ellitts.Count; rowIndex++)
            {
                _tileID = GenerateTileID(_roundNumber, 2, rowIndex);
                EllittLookup.Add(_tileID, GameCore.GameRounds[roundIndex].BestTriplitt.Ellitts[rowIndex]);
            }
        }


        // Create the Workspace entries (RoundNumber = 0, ColumnID = 1)
        for (int rowIndex = 0; rowIndex < GameCore.Workspace.Ellitts.Count; rowIndex++)
        {
            // Workspace keys look like "tile_0_1_2" for the third workspace slot.
            _tileID = GenerateTileID(0, 1, rowIndex);
            EllittLookup.Add(_tileID, GameCore.Workspace.Ellitts[rowIndex]);
        }

        // Create the Bookmark entries (RoundNumber = -1, ColumnID = bookmarkIndex)
        for (int bookmarkIndex = 0; bookmarkIndex < GameCore.Bookmarks.Count; bookmarkIndex++)
        {
            for (int rowIndex = 0; rowIndex < GameCore.Bookmarks[bookmarkIndex].Ellitts.Count; rowIndex++)
            {
                // The bookmark index serves as the column, so any sort or removal changes the
                // keys, which is why every bookmark change rebuilds the lookup.
                _tileID = GenerateTileID(-1, bookmarkIndex, rowIndex);
                EllittLookup.Add(_tileID, GameCore.Bookmarks[bookmarkIndex].Ellitts[rowIndex]);
            }
        }

        // Trigger an ad event
        AdManager.TriggerActivity();
    }

    public static string GenerateTileID(int RoundNumber, int ColumnID, int PositionID)
    {
        // Each number is converted with ToString, so negatives keep their sign: (-1, 3, 0) gives
        // "tile_-1_3_0".
        return "tile_" + RoundNumber.ToString().Trim() + "_" + ColumnID.ToString().Trim() + "_" + PositionID.ToString().Trim();
    }

    public static void AcceptWorkspace()
    {
        // When GameCore reports the workspace cannot be accepted, nothing happens, including
        // logging.
        if (GameCore.CanAcceptWorkspace)
        {
            // The conversion and log run before GameCore.AcceptWorkspace, so the message uses the
            // workspace and round number as they were before acceptance.
            Triplitt newTriplitt = ConvertWorkspaceToTriplitt();
            LogAction("Accepted " + newTriplitt.ToString() + " as Round " + GameCore.CurrentRound.ToString() + " selected Triplitt for " + newTriplitt.Score.ToString().Trim() + " points");
            GameCore.AcceptWorkspace();
            CreateEllittLookup();

            if (GameCore.IsComplete)
            {
                // The elapsed time is frozen here for the timer display and achievements;
                // Mathf.Abs keeps it non-negative.
                GameEndTime = System.TimeSpan.FromSeconds(Mathf.Abs(Time.time - GameStartTime));
                // A win means the game score equals the best chain's score.
                if (GameCore.Score == GameCore.BestChain.Score)
                {
                    LogAction("Won game with all " + GameCore.Score.ToString().Trim() + " possible points!");

                    // Log the active difficulty as a reward
                    if (GameManager.CurrentGameMode != GameMode.Tutorial)
                    {
                        // Solve credits and achievements are recorded only outside Tutorial mode.
                        HintManager.IncrementPuzzleSolves(CurrentDifficulty);
                        AchievementManager.RegisterWin(CurrentGameMode, CurrentDifficulty, GameEndTime);
                    }
                }
                else
                {
                    LogAction("Lost game with " + GameCore.Score.ToString().Trim() + " out of " + GameCore.BestChain.Score.ToString().Trim() + " possible points");
                }

                // If this is a daily challenge and they actually won it, mark it as successfully won today
                if ((GameManager.CurrentGameMode == GameMode.Daily) && (GameCore.Score == GameCore.BestChain.Score))
                {
                    // The daily puzzle is marked complete only on a win, keyed by
                    // DBManager.DailyPuzzleDate and the current difficulty.
                    DailyPuzzleManager.MarkPuzzleComplete(DBManager.DailyPuzzleDate, CurrentDifficulty);
                }
            }
        }
    }

    public static void ClearWorkspace()
    {
        // The loop iterates over a copy, so removing tiles does not change the collection being
        // enumerated.
        Groupitt TempWorkspaceCopy = new Groupitt(GameCore.Workspace);

        foreach (Ellitt el in TempWorkspaceCopy.Ellitts)
        {
            // This calls GameCore directly, so individual removals are not logged; one summary
            // line is written instead.
            GameCore.RemoveEllittFromWorkspace(el);
        }

        LogAction("Cleared workspace");

        CreateEllittLookup();
    }

    public static void RemoveEllittFromWorkspace(Ellitt el)
    {
        LogAction("Removed " + el.ToString() + " from workspace");
        GameCore.RemoveEllittFromWorkspace(el);
        CreateEllittLookup();
    }

    public static void AddEllittToWorkspace(Ellitt el)
    {
        LogAction("Added " + el.ToString() + " to workspace");
        GameCore.AddEllittToWorkspace(el);
        CreateEllittLookup();
    }

    public static bool CanBookmarkWorkspace()
    {
        bool Result = false;

        if (IsInitialized)
        {
            // The bookmark count is capped by MaxBookmarks (10), and the workspace has to form a
            // triplitt.
            if ((GameCore.Bookmarks.Count < MaxBookmarks) && (GameCore.Workspace.IsTriplitt))
            {
                // If the workspace has a valid triplitt then the player can Bookmark it
                // unless the triplitt has already been bookmarked or the workspace contains Dummy Ellitts
                Triplitt workspaceTriplitt = ConvertWorkspaceToTriplitt();

                // Contains relies on Triplitt equality, so a workspace matching an existing
                // bookmark returns false, as does one holding a dummy tile.
                Result = (!GameCore.Bookmarks.Contains(workspaceTriplitt)) && (!workspaceTriplitt.Ellitts.Contains(Ellitt.Dummy));
            }
        }

        return Result;
    }

    public static void AddWorkspaceToBookmarks()
    {
        if (CanBookmarkWorkspace())
        {
            Triplitt workspaceTriplitt = ConvertWorkspaceToTriplitt();
            // The log entry and lookup rebuild happen only when GameCore accepts the bookmark.
            bool Result = GameCore.AddBookmark(workspaceTriplitt);

            if (Result)
            {
                LogAction("Added " + workspaceTriplitt.ToString() + "(" + workspaceTriplitt.Score.ToString().Trim() + " points) to Bookmarks");
                CreateEllittLookup();
            }
        }
    }

    public static bool RemoveBookmark(int BookmarkID)
    {
        bool Result = false;

        // An index out of range returns false and changes nothing.
        if ((BookmarkID >= 0) && (BookmarkID < GameCore.Bookmarks.Count))
        {
            // A copy is taken before RemoveAt so the log line can still describe the removed
            // triplitt.
            Triplitt bookmarkTriplitt = new Triplitt(GameCore.Bookmarks[BookmarkID]);
            GameCore.Bookmarks.RemoveAt(BookmarkID);
            LogAction("Removed " + bookmarkTriplitt.ToString() + "(" + bookmarkTriplitt.Score.ToString().Trim() + " points) from Bookmarks");
            CreateEllittLookup();
            Result = true;
        }

        return Result;
    }

    public static bool RemoveBookmark(Triplitt Trip)
    {
        bool Result = false;

        if (GameCore.Bookmarks.Contains(Trip))
        {
            // IndexOf finds the first equal triplitt, and the index overload then does the
            // removal, logging and rebuild.
            int BookmarkID = GameCore.Bookmarks.IndexOf(Trip);
            return RemoveBookmark(BookmarkID);
        }

        return Result;
    }

    public static void ResetGame()
    {
        SocialMediaControl.ScreenshotHasBeenCaptured = false;
        // Resetting clears the action log and starts it fresh with this entry.
        LogAction("Reset current puzzle", true);
        GameCore.Reset();
        CreateEllittLookup();
    }

    public static void Undo()
    {
        Undo(1);
    }

    public static void Undo(int NumberOfRounds)
    {
        // Asking for more rounds than exist is harmless, because once round 1 is reached the
        // remaining iterations do nothing.
        for (int x = 0; x < NumberOfRounds; x++)
        {
            if (GameCore.CurrentRound > 1)
            {
                // Targets the most recently accepted round. For example, at CurrentRound 3, index
                // 1 holds Round 2's selection.
                int roundIndex = GameCore.CurrentRound - 2;
                Triplitt rejectedTriplitt = GameCore.GameRounds[roundIndex].SelectedTriplitt;
                if (rejectedTriplitt != null)
                {
                    LogAction("Rejected " + rejectedTriplitt.ToString() + " as Round " + (roundIndex + 1).ToString() + " selected Triplitt");
                    GameCore.Undo(1);
                }
            }
        }

        // The lookup is rebuilt once after all undo steps, even when none applied.
        CreateEllittLookup();
    }

    public static void SortBookmarks()
    {
        SortBookmarks(false);
    }

    public static void SortBookmarks(bool IsDescending)
    {
        if (IsInitialized)
        {
            if (IsDescending)
            {
                // LINQ ordering is stable, so bookmarks with equal scores keep their relative
                // order; the sorted result replaces the list.
                GameCore.Bookmarks = GameCore.Bookmarks.OrderByDescending(t => t.Score).ToList();
                LogAction("Sorted Bookmarks by descending score");
            }
            else
            {
                GameCore.Bookmarks = GameCore.Bookmarks.OrderBy(t => t.Score).ToList();
                LogAction("Sorted Bookmarks by ascending score");
            }
            // Bookmark indices are part of the tile keys, so the lookup has to be rebuilt after
            // the order changes.
            CreateEllittLookup();

            // Trigger an ad event
            AdManager.TriggerActivity();
        }
    }

    public static void ClearBookmarks()
    {
        GameCore.Bookmarks.Clear();
        CreateEllittLookup();
        LogAction("Cleared Bookmarks");
    }

    public static bool TransferBookmarkToWorkspace(int BookmarkID)
    {
        bool Result = false;

        if ((BookmarkID >= 0) && (BookmarkID < GameCore.Bookmarks.Count))
        {
            Result = true;
            int _roundIndex;
            bool _canMakeTriplitt;
            Triplitt bookmarkTriplitt = GameCore.Bookmarks[BookmarkID];

            // First confirm that the move is valid. All Ellitts in the bookmark
            // must either be for the current round or later rounds
            foreach (Ellitt el in bookmarkTriplitt.Ellitts)
            {
                // Tiles count only if available in the current round or a later one. For example,
                // at CurrentRound 2 the scan starts at round index 1.
                _roundIndex = GameCore.CurrentRound - 1;
                _canMakeTriplitt = false;

                // The scan does not stop at the first match; any match in those rounds is enough.
                for (int x = _roundIndex; x < GameCore.GameRounds.Count; x++)
                {
                    if ((GameCore.GameRounds[x].AvailableTiles.Ellitts.Contains(el)))
                    {
                        _canMakeTriplitt = true;
                    }
                }

                if (!_canMakeTriplitt)
                {
                    // A single unavailable tile fails the whole transfer, and the workspace is
                    // left untouched.
                    Result = false;
                }
            }

            // If it's feasible to make the Triplitt with remaining Ellitts,
            // then clear the Workspace and copy the bookmarkTriplitt into it.
            if (Result)
            {
                // ClearWorkspace logs its own line and rebuilds the lookup before the bookmark's
                // tiles are added.
                ClearWorkspace();

                foreach (Ellitt el in bookmarkTriplitt.Ellitts)
                {
                    // Tiles are added through GameCore directly, so they are not logged one by
                    // one, and the lookup is rebuilt once afterward.
                    GameCore.AddEllittToWorkspace(el);
                }

                CreateEllittLookup();
                LogAction("Transferred " + bookmarkTriplitt.ToString() + " from Bookmarks to Workspace");
            }
        }

        return Result;
    }

    public static Triplitt ConvertWorkspaceToTriplitt()
    {
        // Without a workspace that forms a triplitt, callers receive a triplitt built from
        // Triplitt.Dummy.
        Triplitt Result = new Triplitt(Triplitt.Dummy);

        if ((object)GameCore.Workspace != null)
        {
            if (GameCore.Workspace.IsTriplitt)
            {
                // Only the first three workspace Ellitts are used.
                Result = new Triplitt(GameCore.Workspace.Ellitts[0], GameCore.Workspace.Ellitts[1], GameCore.Workspace.Ellitts[2]);
            }
        }

        return Result;
    }

    public static bool SelectEllitt(Ellitt el)
    {
        bool Result = false;
        string lastActionMessage;

        // Generate a local action log message before selecting the new Triplitt
        if (GameCore.Workspace.Contains(el))
        {
            // The message is chosen before the toggle, because Workspace.Contains gives the
            // opposite answer once GameCore.SelectEllitt has run.
            lastActionMessage = "Removed " + el.ToString() + " from workspace";
        }
        else
        {
            lastActionMessage = "Added " + el.ToString() + " to workspace";
        }

        // GameCore adds the Ellitt if it is absent and removes it if present; a false result means
        // nothing changed, so nothing is logged.
        Result = GameCore.SelectEllitt(el);

        // If selecting/deselecting the Triplitt was successful, then
        // log the action and recreate the EllittLookup
        if (Result)
        {
            LogAction(lastActionMessage);
            CreateEllittLookup();
        }

        return Result;
    }

    private static void LogAction(string Message)
    {
        LogAction(Message, false);
    }

    private static void LogAction(string Message, bool ClearActionLog)
    {
        // Uses the local time of day on a 24-hour clock.
        string _timeString = System.DateTime.Now.ToString("HH:mm:ss");

        if (ClearActionLog)
        {
            ActionLogText = "";
        }

        // New entries are prepended, so the log reads newest first, for example "[14:03:22]
        // Cleared workspace" above older lines.
        ActionLogText = "[" + _timeString + "] " + Message.Trim() + "\r\n" + ActionLogText;
    }
}
