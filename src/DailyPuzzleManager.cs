/*
 * Records which difficulties of one day's daily puzzles are won, under a stored date string in
 * yyyy-MM-dd form. MarkPuzzleComplete compares that date with the given day. If they differ, it
 * first calls ResetPuzzleStatuses, which stores the new date, zeroes the flags from Easy through
 * Expert, and clears IsComplete on every loaded daily puzzle. Only then does it set the given
 * difficulty's flag and mark the matching puzzles.
 */
using System;
using System.Linq;
using SkibbittGame;
using UnityEngine;

/// <summary>
/// Which of the day's three puzzles the player has won, kept in PlayerPrefs with the day they
/// belong to, and cleared when the day changes.
/// </summary>
public static class DailyPuzzleManager
{
    private const string PuzzleDateKey = "SkibbittDailyPuzzleDate";
    private const string PuzzleCompleteKey = "SkibbittDailyPuzzleComplete";
    private const string DateFormat = "yyyy-MM-dd";

    public static string PuzzleDateString
    {
        get { return PlayerPrefs.GetString(PuzzleDateKey, ""); }
    }

    public static void ResetPuzzleStatuses(DateTime PuzzleDate)
    {
        PlayerPrefs.SetString(PuzzleDateKey, PuzzleDate.ToString(DateFormat));
        for (int d = (int)PuzzleDifficulty.Easy; d <= (int)PuzzleDifficulty.Expert; d++)
        {
            PlayerPrefs.SetInt(PuzzleCompleteKey + d.ToString().Trim(), 0);
        }
        PlayerPrefs.Save();

        foreach (PackagedPuzzle p in DBManager.DailyPuzzles)
        {
            p.IsComplete = false;
        }
    }

    public static void MarkPuzzleComplete(DateTime PuzzleDate, PuzzleDifficulty Difficulty)
    {
        if (PuzzleDateString != PuzzleDate.ToString(DateFormat))
        {
            ResetPuzzleStatuses(PuzzleDate);
        }

        PlayerPrefs.SetInt(PuzzleCompleteKey + ((int)Difficulty).ToString().Trim(), 1);
        PlayerPrefs.Save();

        // Puzzles hold their difficulty as an int, so the enum is cast for the match.
        foreach (PackagedPuzzle p in DBManager.DailyPuzzles.Where(p => p.Difficulty == (int)Difficulty))
        {
            p.IsComplete = true;
        }
    }
}
