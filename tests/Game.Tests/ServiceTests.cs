/*
 * Tests of DBManager and the game's screens against the web service that StartService runs inside
 * each using block, so the service is up only while its block lasts. They check what starting
 * DBManager fetches, random and daily puzzles, the defaults when no service answers, and whole
 * menu flows played as scripted steps whose "show" steps record screen dumps. StoredPuzzles holds
 * the puzzle texts from data.txt, so served puzzles can be matched against them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SkibbittGame;
using UnityEngine;
using Xunit;

/// <summary>
/// The game against its web service (the stand-in, started on a free port of this machine).
/// </summary>
public class ServiceTests : GameTest
{
    /// <summary>
    /// Lines starting with "#" are dropped, then the first remaining line, and the second
    /// comma-separated field of every other line is kept.
    /// </summary>
    private static readonly string[] StoredPuzzles = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "data.txt"))
        .Where(l => !l.StartsWith("#")).Skip(1).Select(l => l.Split(',')[1]).ToArray();

    [Fact]
    public void StartFetchesTheTokenTheMessageAndTheDailyPuzzles()
    {
        // A token saved beforehand shows that fetching a new token leaves the saved one unchanged.
        PlayerPrefs.SetString(UserManager.SkibbitAppTokenKey, "SAVED");
        using (StartService())
        {
            Started<DBManager>();
        }

        Assert.True(DBManager.CanConnect);
        Assert.Matches("^[0-9a-f]{32}$", DBManager.SkibbittAppToken);
        Assert.Equal("SAVED", UserManager.SavedSkibbittAppToken);
        Assert.Equal("Welcome back! Three new daily puzzles are waiting.", DBManager.SkibbittMOTD);
        Assert.Equal(1, DBManager.SkibbittMOTDUrgency);
        Assert.Equal(new Color(1f, 200f / 255f, 0f, 1f), DBManager.SkibbittMOTDColor);
        // One daily puzzle per difficulty from 1 to 3, each with an ID above 1000 and text found
        // among the stored puzzles.
        Assert.Equal(new[] { 1, 2, 3 }, DBManager.DailyPuzzles.Select(p => p.Difficulty));
        Assert.All(DBManager.DailyPuzzles, p => Assert.True(p.IsValidPuzzle && p.PuzzleID > 1000));
        Assert.All(DBManager.DailyPuzzles, p => Assert.Contains(p.ToString(), StoredPuzzles));
    }

    [Fact]
    public void RandomPuzzleComesWithItsNumber()
    {
        PackagedPuzzle puzzle;
        using (StartService())
        {
            puzzle = DBManager.GetRandomPuzzle(PuzzleDifficulty.Expert);
        }

        Assert.True(puzzle.IsValidPuzzle);
        Assert.Equal(3, puzzle.Difficulty);
        Assert.InRange(puzzle.PuzzleID, 1007, 1009);
        Assert.Contains(puzzle.ToString(), StoredPuzzles);
    }

    [Fact]
    public void WithTheServiceDownTheDefaultsStand()
    {
        // Stale values are set first so the checks below show that a failed start resets them.
        DBManager.SkibbittMOTD = "Yesterday's news";
        DBManager.SkibbittAppToken = "OLD";
        DBManager.CanConnect = true;

        Started<DBManager>();

        Assert.False(DBManager.CanConnect);
        Assert.Equal("", DBManager.SkibbittAppToken);
        Assert.Equal("Have a great day!", DBManager.SkibbittMOTD);
        Assert.Equal(0, DBManager.SkibbittMOTDUrgency);
        Assert.Equal(Color.white, DBManager.SkibbittMOTDColor);
        Assert.Empty(DBManager.DailyPuzzles);
        // With no service, a random puzzle comes back invalid instead of failing.
        Assert.False(DBManager.GetRandomPuzzle(PuzzleDifficulty.Easy).IsValidPuzzle);
    }

    [Fact]
    public void DailyGameIsTheServedPuzzleAndAWinMarksItComplete()
    {
        // The app was started the day before.
        DBManager.DailyPuzzleDate = DateTime.Now.AddDays(-1);
        List<string> screens = new List<string>();
        using (StartService())
        {
            // Each "show" step adds a screen dump to screens.
            Play(Steps(screens, ToMenu.Append("wait 1").Append("show"), new[] { "click Daily", "click Standard", "wait 1" }, WinGame().Append("show")));
        }

        Assert.Matches("MOTDScroller text \" +Welc", screens[0]);
        Assert.Contains("Daily [on]", screens[0]);
        Assert.Contains("Tournament [on]", screens[0]);
        // Standard is the second daily puzzle, at index 1.
        PackagedPuzzle daily = DBManager.DailyPuzzles[1];
        Assert.Equal(daily.ToString(), GameManager.GameCore.Puzzles[0].ToString());
        DateTime date = DBManager.DailyPuzzleDate;
        // Playing moves DailyPuzzleDate from yesterday to today.
        Assert.Equal(DateTime.Today, date.Date);
        // The daily title puts the puzzle ID on one line and, on the next, the month name, the
        // ordinal day and the year.
        Assert.Contains("ScreenTitleText text \"Skibbitt Standard Daily Puzzle #" + daily.PuzzleID + "\\n" + date.ToString("MMMM") + " "
            + new OrdinalNumber(date.Day) + ", " + date.Year + " - You Win!\"", screens[2]);
        Assert.True(daily.IsComplete);
        // The completion key ends in the difficulty number, 2 for Standard.
        Assert.Equal(1, PlayerPrefs.GetInt("SkibbittDailyPuzzleComplete2", 0));
    }

    [Fact]
    public void SinglePlayerGameIsAServedPuzzleWithItsNumberInTheTitle()
    {
        List<string> screens = new List<string>();
        using (StartService())
        {
            Play(Steps(screens, ToBoard("SinglePlayer", "Easy").Append("show")));
        }

        PackagedPuzzle puzzle = GameManager.GameCore.Puzzles[0];
        Assert.Contains(puzzle.ToString(), StoredPuzzles);
        Assert.Contains("ScreenTitleText text \"Skibbitt Easy Single-Player Puzzle #" + puzzle.PuzzleID + "\\nRound 1\"", screens[0]);
    }

    [Fact]
    public void SecretCodeOnTheCreditsSavesTheTokenAndMakesAPlayTester()
    {
        List<string> screens = new List<string>();
        List<string> code = new List<string>();
        // The code is five bursts of taps on the company name, 5, 7, 6, 6 and 6, each followed by
        // a 1.5 s pause.
        foreach (int taps in new[] { 5, 7, 6, 6, 6 })
        {
            code.AddRange(Enumerable.Repeat("tap CompanyNameControl", taps));
            code.Add("wait 1.5");
        }
        using (StartService())
        {
            Play(Steps(screens, ToMenu.Append("tap CreditsDisplay").Append("wait 0.1").Append("show"), code.Append("show"),
                TypeToken().Append("click SaveToken").Append("wait 0.1").Append("show"),
                new[] { "click MainMenu", "wait 0.1", "show" }, new[] { "click SinglePlayer", "click Easy", "wait 1", "click Hints", "show" }));
        }

        Assert.Contains("Website text", screens[0]);
        Assert.DoesNotContain("TokenInput", screens[0]);
        Assert.Contains("TokenInput input \"\"", screens[1]);
        Assert.DoesNotContain("Website", screens[1]);
        Assert.Contains("CreditsScreenLabel text \"You are marked as a play tester!\"", screens[2]);
        // The saved token now equals the served one, which makes the player a play tester.
        Assert.Equal(DBManager.SkibbittAppToken, PlayerPrefs.GetString(UserManager.SkibbitAppTokenKey, ""));
        Assert.Contains("AdStatusControl text \"Ads are currently OFF\"", screens[3]);
        Assert.Contains("HintsLabel text \"Hints On\"", screens[4]);
        // As a play tester the player is ad-free and has the default free hints.
        Assert.True(UserManager.IsAdFreeUser);
        Assert.Equal(HintManager.DefaultFreeHints, HintManager.GetTotalAvailableHints());
    }

    private static IEnumerable<string> TypeToken()
    {
        // As an iterator, this reads SkibbittAppToken only when the steps are enumerated, not when
        // TypeToken is called.
        yield return "type TokenInput " + DBManager.SkibbittAppToken;
    }
}
