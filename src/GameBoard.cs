/*
 * Drives the in-game header and overlay panels from static game state on every frame. Start begins
 * asynchronous puzzle generation through GameManager. Update then shows or hides the wait,
 * fireworks, social-media and free-hint panels from flags on GameManager, SocialMediaControl and
 * HintManager. Once GameManager.IsInitialized is true, it also rebuilds the title, timer, score
 * and round highlights. Nothing is cached between frames, so each readout reflects GameCore as it
 * stands when the frame runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using SkibbittGame;

public class GameBoard : MonoBehaviour
{
    private List<string> DifficultyNames;
    public bool IsTutorial;

    // GameObjects
    public GameObject ScreenTitlePanel;
    public GameObject ScreenTitleText;
    public GameObject TimerPanel;
    public GameObject TotalScorePanel;
    public List<GameObject> GameRoundPanels;
    public GameObject PleaseWaitPanel;
    public GameObject FireworksPanel;
    public GameObject SocialMediaPanel;
    public GameObject FreeHintPanel;
    // End GameObjects

    public static List<string> DifficultyLabels = new List<string> { "Easy", "Standard", "Expert" };
    /// <summary>
    /// UpdateTitle indexes this list directly with (int)CurrentGameMode, so its order has to follow
    /// the GameMode integer values, with the first entry used for value 0.
    /// </summary>
    public static List<string> GameModeLabels = new List<string> { "Tutorial", "Single-Player", "Daily", "Tournament" };

    // Start is called before the first frame update
    void Start()
    {
        // Create the game board and load the first round
        DifficultyNames = new List<string>();
        DifficultyNames.Add("Easy");
        DifficultyNames.Add("Standard");
        DifficultyNames.Add("Expert");

        GameManager.IsGeneratingNewGame = true;
        // CreateNewGame is async void and returns to this caller at its first await, so Start
        // finishes before any game exists; Update skips every GameCore access until IsInitialized
        // becomes true.
        GameManager.CreateNewGame((int)PuzzleDifficulty.Tutorial);
        SocialMediaControl.IsPostingToSocialMedia = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Stays false before initialization, so the fireworks check never reads GameCore too
        // early.
        bool isCompleteAndUndefeated = false;
        if (GameManager.IsInitialized)
        {
            // Fireworks show only for a finished game whose score equals the best chain's score,
            // and stay hidden while a screenshot is being captured or a social post is in
            // progress.
            isCompleteAndUndefeated = (GameManager.GameCore.IsComplete) && (GameManager.GameCore.Score == GameManager.GameCore.BestChain.Score) && (!SocialMediaControl.IsCapturingScreenshot) && (!SocialMediaControl.IsPostingToSocialMedia);
        }

        PleaseWaitPanel.SetActive(GameManager.IsGeneratingNewGame);
        FireworksPanel.SetActive(isCompleteAndUndefeated);
        // The social panel appears only while posting, only after the screenshot capture has
        // finished, and never in Tutorial mode.
        SocialMediaPanel.SetActive((SocialMediaControl.IsPostingToSocialMedia) && (!SocialMediaControl.IsCapturingScreenshot) && (GameManager.CurrentGameMode != SkibbittGame.GameMode.Tutorial));
        // HintManager.IncrementPuzzleSolves sets FreeHintEarned and FreeHintControl.ClosePopup
        // clears it, so the popup stays up across frames until it is dismissed.
        FreeHintPanel.SetActive((HintManager.FreeHintEarned) && (GameManager.CurrentGameMode != SkibbittGame.GameMode.Tutorial));

        // This gate is needed because the title, timer, score and round highlights all dereference
        // GameManager.GameCore.
        if (GameManager.IsInitialized)
        {
            UpdateTitleBar();
            HighlightCurrentRound();
        }
    }

    private void UpdateTitleBar()
    {
        UpdateTitle();
        UpdateTimer();
        UpdateTotalScore();
    }

    private void UpdateTitle()
    {
        Image backPanel = ScreenTitlePanel.GetComponent<Image>();
        TMP_Text lblTitle = ScreenTitleText.GetComponent<TMP_Text>();

        // The title is built as two lines: a header ending in "\r\n", then a status line that is
        // appended only once the game is initialized.
        string title = "";

        // Handle special case of Tutorial mode
        if (GameManager.CurrentGameMode == GameMode.Tutorial)
        {
            title = "Skibbitt Tutorial";
        }
        else
        {
            // The difficulty label list is offset by one, so the difficulty with integer value 1
            // gets "Easy". For example, difficulty value 2 with mode value 2 gives "Skibbitt
            // Standard Daily ".
            title = "Skibbitt " + DifficultyLabels[(int)GameManager.CurrentDifficulty - 1] + " " + GameModeLabels[(int)GameManager.CurrentGameMode] + " ";
        }

        // If it is a tournament then add the '#' to the end of the title
        // Otherwise, show the puzzle ID
        if (GameManager.CurrentGameMode == GameMode.Tournament)
        {
            // Tournament headers end with a bare "#" and show no puzzle ID.
            title += "#\r\n";
        }
        else
        {
            if (GameManager.CurrentGameMode != GameMode.Tutorial)
            {
                title += "Puzzle";
                // The puzzle number is appended only when the current puzzle's PuzzleID is
                // positive. ID 57 gives "Puzzle #57", while an ID of 0 leaves just "Puzzle".
                if ((GameManager.IsInitialized) && (GameManager.GameCore.Puzzles[GameManager.GameCore.CurrentPuzzleIndex].PuzzleID > 0))
                {
                    title += " #" + GameManager.GameCore.Puzzles[GameManager.GameCore.CurrentPuzzleIndex].PuzzleID.ToString().Trim();
                }
            }

            title += "\r\n";
        }

        // Set the color of the backgroun panel
        // Gray for the tutorial, Green for Easy, Yellow for Standard, Orange for Expert
        if (GameManager.CurrentGameMode == GameMode.Tutorial)
        {
            // Color channels are floats from 0 to 1, and alpha defaults to 1 (opaque).
            backPanel.color = new Color(0.20f, 0.20f, 0.20f);
        }
        else
        {
            switch (GameManager.CurrentDifficulty)
            {
                case PuzzleDifficulty.Easy:
                    backPanel.color = new Color(0.00f, 0.80f, 0.00f);
                    break;
                case PuzzleDifficulty.Standard:
                    backPanel.color = new Color(0.80f, 0.80f, 0.00f);
                    break;
                case PuzzleDifficulty.Expert:
                    backPanel.color = new Color(0.80f, 0.40f, 0.20f);
                    break;
                // Outside Tutorial mode, any difficulty other than the three named ones gets a
                // light gray panel.
                default:
                    backPanel.color = new Color(0.80f, 0.80f, 0.80f);
                    break;
            }
        }

        // Set the subtitle (date for the daily or round number otherwise)
        if (GameManager.IsInitialized)
        {
            // Handle special case - if it's the daily special game mode, append the date
            if (GameManager.CurrentGameMode == GameMode.Daily)
            {
                // The Daily status line starts with the puzzle date: the full month name, the day
                // formatted through OrdinalNumber, the four-digit year, then " - ".
                OrdinalNumber day = new OrdinalNumber(DBManager.DailyPuzzleDate.Day);
                title += DBManager.DailyPuzzleDate.ToString("MMMM") + " " + day.ToString() + ", " + DBManager.DailyPuzzleDate.ToString("yyyy") + " - ";
            }

            // Complete game or round number & undefeated
            if (GameManager.GameCore.IsComplete)
            {
                // The win check here compares the selected triplitts' total score with the best
                // chain's score.
                if (GameManager.GameCore.SelectedTriplitts.Score == GameManager.GameCore.BestChain.Score)
                {
                    title += "You Win!";
                }
                else
                {
                    title += "Try Again!";
                }
            }
            else
            {
                // CurrentRound is 1-based, so the first round reads "Round 1".
                title += "Round " + GameManager.GameCore.CurrentRound.ToString().Trim();
            }

            // " (Hints On)" is appended after either status text, whether win, retry or round
            // number.
            if (HintManager.HintsActive)
            {
                title += " (Hints On)";
            }

            // Set the label
            lblTitle.text = title;
        }
    }

    private void UpdateTimer()
    {
        // Retrieve the timer text
        TMP_Text lblTimer = TimerPanel.GetComponent<TMP_Text>();

        if (lblTimer != null)
        {
            string timeString = "";

            if (GameManager.IsInitialized)
            {
                // Time.time counts seconds since the app started, which is the same clock
                // GameStartTime is taken from in CreateNewGame.
                float currentTime = Time.time; // This gets the current time in seconds.
                float elapsedTime = currentTime - GameManager.GameStartTime;

                System.TimeSpan t = System.TimeSpan.FromSeconds(elapsedTime);

                // Check if the game is complete
                if (GameManager.GameCore.IsComplete)
                {
                    // Once the game is complete, the frozen GameEndTime recorded in
                    // AcceptWorkspace replaces the running value, so the clock stops and gains
                    // milliseconds; 83.25 seconds shows "01:23.250".
                    t = GameManager.GameEndTime;
                    timeString = string.Format("{0:D2}:{1:D2}.{2:D3}", t.Minutes, t.Seconds, t.Milliseconds);
                }
                else
                {
                    // The running clock shows minutes and seconds, so 65.4 seconds shows "01:05".
                    // TimeSpan.Minutes is the minutes part within the hour, so hours are not
                    // displayed.
                    timeString = string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);
                }
            }

            // Before initialization the label is blanked.
            lblTimer.text = timeString;
        }
    }

    private void UpdateTotalScore()
    {
        // Retrieve the total score text
        TMP_Text lblTotalScore = TotalScorePanel.GetComponent<TMP_Text>();
        string totalScoreString = "";

        if (lblTotalScore != null)
        {
            if (GameManager.IsInitialized)
            {
                totalScoreString = GameManager.GameCore.Score.ToString().Trim();
                // The best possible score is revealed only when hints are active or the game is
                // over, for example "12 / 15"; otherwise only the current score is shown.
                if ((HintManager.HintsActive) || (GameManager.GameCore.IsComplete))
                {
                    totalScoreString += " / " + GameManager.GameCore.BestChain.Score.ToString().Trim();
                }
            }

            lblTotalScore.text = totalScoreString;
        }
    }

    private void HighlightCurrentRound()
    {
        // Both GameRoundPanels and GameCore.GameRounds are indexed by roundIndex, so the game
        // needs at least as many rounds as there are panels.
        for (int roundIndex = 0; roundIndex < GameRoundPanels.Count; roundIndex++)
        {
            // Fully transparent by default, so rounds that are neither current nor finished show
            // no highlight.
            Color highlightPanelColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);

            if (GameManager.GameCore.IsComplete)
            {
                // After completion, each round turns green if its selected triplitt equals its
                // best one, and red otherwise.
                if (GameManager.GameCore.GameRounds[roundIndex].SelectedTriplitt == GameManager.GameCore.GameRounds[roundIndex].BestTriplitt)
                {
                    highlightPanelColor = new Color(0.0f, 0.5f, 0.0f, 0.75f);
                }
                else
                {
                    highlightPanelColor = new Color(0.5f, 0.0f, 0.0f, 0.75f);
                }
            }
            else
            {
                // CurrentRound is 1-based, so round 1 highlights panel 0.
                if (roundIndex == GameManager.GameCore.CurrentRound - 1)
                {
                    highlightPanelColor = new Color(0.5f, 0.5f, 0.0f, 0.75f);
                }
            }

            GameRoundPanels[roundIndex].GetComponent<Image>().color = highlightPanelColor;
        }
    }
}
