/*
 * Tracks hint allowances and puzzle-solve credits in static fields that GameBoard, GameManager and
 * the hint panel share. Start loads the free-hint count and solve credits from PlayerPrefs, and
 * UpdatePersistentData writes them back. ConsumeHint spends a hint and switches HintsActive on for
 * the current game, while GameManager.CreateNewGame switches it off. Wins feed
 * IncrementPuzzleSolves; crossing the credit threshold grants a free hint and raises
 * FreeHintEarned, which drives the popup until it is closed.
 */
using System;
using SkibbittGame;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class HintManager : MonoBehaviour
{
    public const string FreeHintsKey = "SkibbittFreeHints";
    public const string PuzzleSolvesKey = "SkibbittPuzzleSolveCount";
    /// <summary>
    /// New players start with this many free hints when no value is stored yet.
    /// </summary>
    public const int DefaultFreeHints = 5;
    public const int EarnFreeHintAtSolves = 50;

    public static bool HintsActive = false;

    private static int FreeHints;
    private static int PurchasedHints;
    /// <summary>
    /// Holds credits carried toward the next free hint, between 0 and EarnFreeHintAtSolves minus
    /// one after each increment.
    /// </summary>
    private static int PuzzleSolveCount = 0;
    public static bool FreeHintEarned = false;

    public void Start()
    {
        HintsActive = false;
        FreeHints = PlayerPrefs.GetInt(FreeHintsKey, DefaultFreeHints);
        PuzzleSolveCount = PlayerPrefs.GetInt(PuzzleSolvesKey, 0);
        FreeHintEarned = false;
    }

    public void Update()
    {
        // Adjust the panel label to indicate how many hints are remaining
        TMP_Text lblText = GetComponentInChildren<TMP_Text>();

        if (lblText != null)
        {
            // Play testers and any game with hints already switched on show "Hints On" instead of
            // a count.
            if ((UserManager.IsPlayTester) || (HintsActive))
            {
                lblText.text = "Hints On";
            }
            else
            {
                if (GameManager.CurrentGameMode == SkibbittGame.GameMode.Tutorial)
                {
                    // The tutorial always shows a fixed count of 5, regardless of stored hints.
                    lblText.text = "Hint (5)";
                }
                else
                {
                    lblText.text = "Hint (" + GetTotalAvailableHints().ToString().Trim() + ")";
                }
            }
        }
    }

    public static void UpdatePersistentData()
    {
        PlayerPrefs.SetInt(FreeHintsKey, FreeHints);
        PlayerPrefs.SetInt(PuzzleSolvesKey, PuzzleSolveCount);
        PlayerPrefs.Save();
    }

    public void ConsumeHint()
    {
        bool isHintConsumed = false;
        // Play testers switch hints on without spending any.
        if(UserManager.IsPlayTester) {
            isHintConsumed = true;
            HintsActive = true;
        } else {
            // Free hints are spent before purchased ones. With none of either, nothing is consumed
            // and HintsActive stays as it was.
            if (FreeHints > 0)
            {
                isHintConsumed = true;
                FreeHints--;
                UpdatePersistentData();
                HintsActive = true;
            }
            else
            {
                if (PurchasedHints > 0)
                {
                    isHintConsumed = true;
                    PurchasedHints--;
                    UpdatePersistentData();
                    HintsActive = true;
                }
            }
        }

        // The ad activity trigger fires only when a hint was actually granted.
        if (isHintConsumed) AdManager.TriggerActivity();
    }

    public static bool CanConsumeHints()
    {
        return GetTotalAvailableHints() > 0;
    }

    public static int GetTotalAvailableHints()
    {
        return FreeHints + PurchasedHints;
    }

    public static void IncrementPuzzleSolves(SkibbittGame.PuzzleDifficulty Difficulty)
    {
        if (Difficulty != PuzzleDifficulty.Tutorial)
        {
            // Credit grows by the difficulty's integer value, so a difficulty worth 3 adds 3 per
            // win.
            PuzzleSolveCount += (int)Difficulty;

            // For example, a count of 48 plus 3 reaches 51, which grants one free hint and leaves
            // 1 credit toward the next.
            if (PuzzleSolveCount >= EarnFreeHintAtSolves)
            {
                FreeHintEarned = true;
                // Subtracting the threshold keeps the overflow instead of resetting the count to
                // zero.
                PuzzleSolveCount -= EarnFreeHintAtSolves;
                FreeHints++;
                UpdatePersistentData();
            }
        }
    }
}
