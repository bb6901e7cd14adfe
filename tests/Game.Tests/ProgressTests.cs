/*
 * Tests of what the game saves for the player: HintManager's free hints and solve credits,
 * DailyPuzzleManager's per-day completion flags, AchievementManager's win counts and best times,
 * OrdinalNumber's suffixes, and UserManager's sign-in and play-tester check. Most of these read
 * and write PlayerPrefs or static fields, so later steps of a test see what earlier steps stored,
 * and starting a manager again shows what survives.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SkibbittGame;
using UnityEngine;
using Xunit;

/// <summary>
/// What the game keeps for the player: hints, daily wins, achievements, and the account.
/// </summary>
public class ProgressTests : GameTest
{
    [Fact]
    public void HintsAreSpentFreeFirstAndKept()
    {
        HintManager hints = Started<HintManager>();
        Assert.Equal(HintManager.DefaultFreeHints, HintManager.GetTotalAvailableHints());

        hints.ConsumeHint();
        Assert.True(HintManager.HintsActive);
        // One hint turns hints on and leaves 4 free hints saved; the four below spend the rest.
        Assert.Equal(4, PlayerPrefs.GetInt(HintManager.FreeHintsKey, -1));
        for (int i = 0; i < 4; i++) hints.ConsumeHint();
        HintManager.HintsActive = false;
        // With no hints left, ConsumeHint does not turn HintsActive back on.
        hints.ConsumeHint();
        Assert.False(HintManager.HintsActive);
        Assert.False(HintManager.CanConsumeHints());

        // A freshly started HintManager reads the saved count, so the spent hints stay spent.
        Started<HintManager>();
        Assert.Equal(0, HintManager.GetTotalAvailableHints());
    }

    [Fact]
    public void FreeHintIsEarnedAtFiftyCreditsWithTheRestCarriedOver()
    {
        // No free hints and 48 saved credits, so two solves are enough to cross 50.
        PlayerPrefs.SetInt(HintManager.FreeHintsKey, 0);
        PlayerPrefs.SetInt(HintManager.PuzzleSolvesKey, 48);
        Started<HintManager>();

        // The Tutorial solve alone stays under 50; the Expert solve crosses it.
        HintManager.IncrementPuzzleSolves(PuzzleDifficulty.Tutorial);
        Assert.False(HintManager.FreeHintEarned);
        HintManager.IncrementPuzzleSolves(PuzzleDifficulty.Expert);

        Assert.True(HintManager.FreeHintEarned);
        Assert.Equal(1, HintManager.GetTotalAvailableHints());
        // The two solves bring the credits to 51: 50 buy the free hint and 1 stays saved.
        Assert.Equal(1, PlayerPrefs.GetInt(HintManager.PuzzleSolvesKey, -1));
    }

    [Fact]
    public void DailyWinIsKeptForItsDayAndClearedOnANewDay()
    {
        // Lines containing ",100" are grouped by their first field, the difficulty, and the first
        // of each group is kept, which gives one daily puzzle per difficulty.
        DBManager.DailyPuzzles = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "data.txt"))
            .Where(l => l.Contains(",100")).Select(l => l.Split(','))
            .GroupBy(p => p[0]).Select(g => new PackagedPuzzle(int.Parse(g.Key), g.First()[1])).ToList();
        Assert.Equal(3, DBManager.DailyPuzzles.Count(p => p.IsValidPuzzle));
        DateTime yesterday = DateTime.Now.AddDays(-1);

        DailyPuzzleManager.MarkPuzzleComplete(yesterday, PuzzleDifficulty.Standard);
        // Only the Standard puzzle, second in the list, is marked, and the date string takes
        // yesterday's date.
        Assert.Equal(new[] { false, true, false }, DBManager.DailyPuzzles.Select(p => p.IsComplete));
        Assert.Equal(yesterday.ToString("yyyy-MM-dd"), DailyPuzzleManager.PuzzleDateString);

        // Today's first look at a daily puzzle clears yesterday's wins.
        Assert.False(DBManager.GetDailyPuzzle(2).IsComplete);
        Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), DailyPuzzleManager.PuzzleDateString);
        DailyPuzzleManager.MarkPuzzleComplete(DateTime.Now, PuzzleDifficulty.Expert);
        // Expert is the third daily puzzle.
        Assert.True(DBManager.GetDailyPuzzle(3).IsComplete);
        Assert.False(new PackagedPuzzle().IsComplete);

        DBManager.DailyPuzzles = new List<PackagedPuzzle>();
        // With no daily puzzles loaded, GetDailyPuzzle returns an invalid puzzle instead of
        // failing.
        Assert.False(DBManager.GetDailyPuzzle(1).IsValidPuzzle);
    }

    [Fact]
    public void WinsAreCountedWithTheBestTimeForEachModeAndDifficulty()
    {
        AchievementManager.RegisterWin(GameMode.Daily, PuzzleDifficulty.Expert, TimeSpan.FromSeconds(90));
        AchievementManager.RegisterWin(GameMode.Daily, PuzzleDifficulty.Expert, TimeSpan.FromSeconds(60.5));
        AchievementManager.RegisterWin(GameMode.Daily, PuzzleDifficulty.Expert, TimeSpan.FromSeconds(120));

        Assert.Equal(3, PlayerPrefs.GetInt("SkibbittWins_Daily_Expert", 0));
        // Every win is counted, but only the fastest time is kept, in milliseconds: 60.5 s becomes
        // 60500, and the later 120 s does not replace it.
        Assert.Equal(60500, PlayerPrefs.GetInt("SkibbittBestTimeMs_Daily_Expert", 0));
        Assert.Equal(0, PlayerPrefs.GetInt("SkibbittWins_Daily_Easy", 0));
    }

    [Theory]
    [InlineData(1, "1st")]
    [InlineData(2, "2nd")]
    [InlineData(3, "3rd")]
    [InlineData(4, "4th")]
    [InlineData(11, "11th")]
    [InlineData(12, "12th")]
    [InlineData(13, "13th")]
    [InlineData(21, "21st")]
    [InlineData(22, "22nd")]
    [InlineData(23, "23rd")]
    [InlineData(111, "111th")]
    public void DaysAreWrittenAsOrdinals(int Day, string Expected)
    {
        // 11 to 13 take "th" although they end in 1 to 3, 21 to 23 do not, and 111 does.
        Assert.Equal(Expected, new OrdinalNumber(Day).ToString());
    }

    [Fact]
    public void SignInSetsTheUsersName()
    {
        Started<UserManager>();

        Assert.True(UserManager.IsLoggedIn);
        Assert.False(UserManager.IsLoggingIn);
        // Starting UserManager signs in at once and takes its name from Environment.UserName.
        Assert.Equal(Environment.UserName, UserManager.UserName);
    }

    [Theory]
    [InlineData("", "", false)]
    [InlineData("", "T0KEN", false)]
    [InlineData("T0KEN", "", false)]
    [InlineData("OLD", "T0KEN", false)]
    [InlineData("T0KEN", "T0KEN", true)]
    public void PlayTesterHasSavedTheServedToken(string Saved, string Served, bool Expected)
    {
        UserManager.SavedSkibbittAppToken = Saved;
        DBManager.SkibbittAppToken = Served;

        // The result is true only when the saved token is non-empty and equal to the served one;
        // an empty value on either side or a mismatch gives false.
        Assert.Equal(Expected, UserManager.IsPlayTester);
    }
}
