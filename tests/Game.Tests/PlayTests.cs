/*
 * Tests that play the fixed Easy puzzle through GameManager, picking tiles, accepting, undoing,
 * resetting and bookmarking, then checking GameCore's state, the action log, the saved win count
 * and the board title. The win and loss tests play all three rounds, and each accepted trio
 * becomes part of the next round's tiles. The workspace and bookmark tests stay mostly in round
 * one, where four tiles give exactly four possible trios. BoardTitle builds a GameBoard from fresh
 * objects, runs its Update and returns the title text it wrote.
 */
using System.Linq;
using SkibbittGame;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// A game played through GameManager as the board's buttons and tiles drive it.
/// </summary>
public class PlayTests : GameTest
{
    [Fact]
    public void BestChainPickedRoundByRoundWinsTheGame()
    {
        StartGame(GameMode.SinglePlayer, PuzzleDifficulty.Easy, EasyPuzzle);
        // BestChain is read before any round is played, and the loop picks its trio for each round
        // in turn.
        TriplittChain best = GameManager.GameCore.BestChain;

        for (int round = 0; round < 3; round++)
        {
            // CurrentRound counts from 1, while GameRounds and Triplitts are indexed from 0, so
            // loop round 0 is CurrentRound 1.
            Assert.Equal(round + 1, GameManager.GameCore.CurrentRound);
            // Each round holds its new tile and, after round 1, the trio picked before it.
            Assert.Equal(4, GameManager.GameCore.GameRounds[round].AvailableTiles.Count);
            SelectTiles(best.Triplitts[round]);
            Assert.True(GameManager.GameCore.CanAcceptWorkspace);
            // Accepting takes the trio out of the workspace and moves to the next round, so the
            // count is back to 0 before the next pick.
            GameManager.AcceptWorkspace();
            Assert.Equal(0, GameManager.GameCore.Workspace.Count);
        }

        Assert.True(GameManager.GameCore.IsComplete);
        // A complete game whose score equals the best chain's score counts as a win.
        Assert.Equal(best.Score, GameManager.GameCore.Score);
        Assert.StartsWith("[", GameManager.ActionLogText);
        // The log's first line is the newest entry, here the win message quoting the best score.
        Assert.Contains("Won game with all " + best.Score + " possible points!", GameManager.ActionLogText.Split("\r\n")[0]);
        // The win count is saved per mode and difficulty, so one win leaves this key at 1.
        Assert.Equal(1, PlayerPrefs.GetInt("SkibbittWins_SinglePlayer_Easy", 0));
        Assert.EndsWith("You Win!", BoardTitle());
    }

    [Fact]
    public void AnotherTrioInARoundLosesTheGame()
    {
        StartGame(GameMode.SinglePlayer, PuzzleDifficulty.Easy, EasyPuzzle);
        Triplitt firstBest = GameManager.GameCore.BestChain.Triplitts[0];

        // Any first trio other than the best one is taken, after which the final score is expected
        // to differ from BestChain.Score.
        SelectTiles(GameManager.GameCore.GameRounds[0].AvailableTiles.GetPossibleTriplitts().First(t => t != firstBest));
        GameManager.AcceptWorkspace();
        for (int round = 1; round < 3; round++)
        {
            // Later rounds take whatever trio comes first, only to reach the end of the game.
            SelectTiles(GameManager.GameCore.GameRounds[round].AvailableTiles.GetPossibleTriplitts().First());
            GameManager.AcceptWorkspace();
        }

        Assert.True(GameManager.GameCore.IsComplete);
        Assert.NotEqual(GameManager.GameCore.BestChain.Score, GameManager.GameCore.Score);
        Assert.Contains("Lost game with", GameManager.ActionLogText.Split("\r\n")[0]);
        Assert.Equal(0, PlayerPrefs.GetInt("SkibbittWins_SinglePlayer_Easy", 0));
        // A loss keeps the mode line of the title and puts "Try Again!" on the second line.
        Assert.Equal("Skibbitt Easy Single-Player Puzzle\r\nTry Again!", BoardTitle());
    }

    [Fact]
    public void WorkspaceIsClearedUndoneAndReset()
    {
        StartGame(GameMode.SinglePlayer, PuzzleDifficulty.Easy, EasyPuzzle);
        Triplitt first = GameManager.GameCore.BestChain.Triplitts[0];
        SelectTiles(first);
        // A fourth tile does not fit in the workspace.
        Ellitt spare = GameManager.GameCore.GameRounds[0].AvailableTiles.Ellitts.First(e => !first.Contains(e));
        Assert.False(GameManager.SelectEllitt(spare));

        // Clearing empties the workspace and also clears IsSelected on round one's tiles.
        GameManager.ClearWorkspace();
        Assert.Equal(0, GameManager.GameCore.Workspace.Count);
        Assert.DoesNotContain(GameManager.GameCore.GameRounds[0].AvailableTiles.Ellitts, e => e.IsSelected);
        // Tapping a tile of the workspace takes it out again.
        SelectTiles(first);
        // Selecting a tile that is already in the workspace returns true and removes it, leaving 2
        // tiles, too few to accept.
        Assert.True(GameManager.SelectEllitt(GameManager.GameCore.Workspace.Ellitts[0]));
        Assert.Equal(2, GameManager.GameCore.Workspace.Count);
        Assert.False(GameManager.GameCore.CanAcceptWorkspace);

        GameManager.ClearWorkspace();
        SelectTiles(first);
        Assert.True(GameManager.GameCore.AcceptWorkspace());
        Assert.Equal(2, GameManager.GameCore.CurrentRound);
        // The second call returns false because the first one emptied the workspace.
        Assert.False(GameManager.GameCore.AcceptWorkspace());
        // Undo takes back the accepted trio: the round returns to 1, no trio stays picked, and the
        // newest log line reports the rejection.
        GameManager.Undo();
        Assert.Equal(1, GameManager.GameCore.CurrentRound);
        Assert.Empty(GameManager.GameCore.SelectedTriplitts.Triplitts);
        Assert.Contains("Rejected", GameManager.ActionLogText.Split("\r\n")[0]);
        // With nothing picked, undo does nothing more.
        GameManager.Undo();
        Assert.Equal(1, GameManager.GameCore.CurrentRound);

        SelectTiles(first);
        GameManager.AddWorkspaceToBookmarks();
        GameManager.AcceptWorkspace();
        // The bookmark and the accepted trio are set up first so the checks below show that
        // ResetGame clears both.
        GameManager.ResetGame();
        Assert.Equal(1, GameManager.GameCore.CurrentRound);
        Assert.Empty(GameManager.GameCore.Bookmarks);
        Assert.Equal(0, GameManager.GameCore.Workspace.Count);
    }

    [Fact]
    public void BookmarksAreAddedOnceTransferredRemovedSortedAndCleared()
    {
        StartGame(GameMode.SinglePlayer, PuzzleDifficulty.Easy, EasyPuzzle);
        // Sorting by score puts the lowest of the four trios at index 0 and the highest at index
        // 3.
        Triplitt[] trios = GameManager.GameCore.GameRounds[0].AvailableTiles.GetPossibleTriplitts().OrderBy(t => t.Score).ToArray();

        SelectTiles(trios[0]);
        GameManager.AddWorkspaceToBookmarks();
        Assert.Single(GameManager.GameCore.Bookmarks);
        // The same trio in any order is refused.
        Assert.False(GameManager.CanBookmarkWorkspace());
        GameManager.AddWorkspaceToBookmarks();
        Assert.Single(GameManager.GameCore.Bookmarks);

        GameManager.ClearWorkspace();
        SelectTiles(trios[3]);
        GameManager.AddWorkspaceToBookmarks();
        GameManager.ClearWorkspace();
        // TransferBookmarkToWorkspace takes an index into Bookmarks; index 0 is trios[0], the
        // first one bookmarked.
        Assert.True(GameManager.TransferBookmarkToWorkspace(0));
        Assert.True(GameManager.GameCore.Workspace == trios[0]);
        // Only two bookmarks exist, so index 2 is refused.
        Assert.False(GameManager.TransferBookmarkToWorkspace(2));

        // With true the higher-scoring trios[3] moves ahead of trios[0].
        GameManager.SortBookmarks(true);
        Assert.True(GameManager.GameCore.Bookmarks[0] == trios[3]);
        // A bookmark tile's ID follows its place in the list.
        Assert.True(new Triplitt(GameManager.GetEllitt(-1, 0, 0), GameManager.GetEllitt(-1, 0, 1), GameManager.GetEllitt(-1, 0, 2)) == trios[3]);
        Assert.True(GameManager.RemoveBookmark(trios[3]));
        // RemoveBookmark also takes an index; 5 is out of range, so it returns false and changes
        // nothing.
        Assert.False(GameManager.RemoveBookmark(5));
        Assert.True(GameManager.GameCore.Bookmarks.Single() == trios[0]);
        GameManager.ClearBookmarks();
        Assert.Empty(GameManager.GameCore.Bookmarks);
    }

    [Fact]
    public void BookmarkOfSpentTilesCannotBeTransferred()
    {
        StartGame(GameMode.SinglePlayer, PuzzleDifficulty.Easy, EasyPuzzle);
        Triplitt first = GameManager.GameCore.BestChain.Triplitts[0];
        // With four tiles, any two different trios share two tiles, so accepting first spends
        // tiles that this bookmark needs.
        Triplitt other = GameManager.GameCore.GameRounds[0].AvailableTiles.GetPossibleTriplitts().First(t => t.Ellitts.Any(e => !first.Contains(e)));
        SelectTiles(other);
        GameManager.AddWorkspaceToBookmarks();
        GameManager.ClearWorkspace();
        SelectTiles(first);
        GameManager.AcceptWorkspace();

        // The transfer is refused and nothing reaches the workspace.
        Assert.False(GameManager.TransferBookmarkToWorkspace(0));
        Assert.Equal(0, GameManager.GameCore.Workspace.Count);
    }

    // The title GameBoard shows for the current game.
    private static string BoardTitle()
    {
        GameBoard board = new GameObject("GameBoard").AddComponent<GameBoard>();
        board.ScreenTitlePanel = new GameObject("Title").AddComponent<Image>().gameObject;
        board.ScreenTitleText = new GameObject("TitleText").AddComponent<TMP_Text>().gameObject;
        board.TimerPanel = new GameObject("Timer").AddComponent<TMP_Text>().gameObject;
        board.TotalScorePanel = new GameObject("Score").AddComponent<TMP_Text>().gameObject;
        board.GameRoundPanels = Enumerable.Range(1, 3).Select(r => new GameObject("Round" + r).AddComponent<Image>().gameObject).ToList();
        // One shared object serves as all four remaining panels.
        board.PleaseWaitPanel = board.FireworksPanel = board.SocialMediaPanel = board.FreeHintPanel = new GameObject("Panel");
        // Send calls the board's Update by name, which writes the title for GameManager's current
        // game.
        Send(board, "Update");
        return board.ScreenTitleText.GetComponent<TMP_Text>().text;
    }
}
