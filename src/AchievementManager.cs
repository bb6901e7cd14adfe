using System;
using SkibbittGame;
using UnityEngine;

/// <summary>
/// Counts the player's wins and keeps the best time for each game mode and difficulty in
/// PlayerPrefs.
/// </summary>
public static class AchievementManager
{
    private const string WinsKey = "SkibbittWins";
    private const string BestTimeKey = "SkibbittBestTimeMs";

    public static void RegisterWin(GameMode Mode, PuzzleDifficulty Difficulty, TimeSpan GameTime)
    {
        string suffix = "_" + Mode.ToString() + "_" + Difficulty.ToString();
        int milliseconds = (int)GameTime.TotalMilliseconds;
        int bestTime = PlayerPrefs.GetInt(BestTimeKey + suffix, 0);

        PlayerPrefs.SetInt(WinsKey + suffix, PlayerPrefs.GetInt(WinsKey + suffix, 0) + 1);

        // No time is kept yet, or this win was faster.
        if (bestTime <= 0 || milliseconds < bestTime)
        {
            PlayerPrefs.SetInt(BestTimeKey + suffix, milliseconds);
        }

        PlayerPrefs.Save();
    }
}
