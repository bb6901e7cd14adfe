/*
 * Reads and records in PlayerPrefs whether the tutorial has been seen, and mirrors that flag in
 * the static TutorialViewed. Viewing and cancelling both set the flag. Viewing also switches the
 * game to tutorial mode and difficulty, creates a new game and loads scene index 4.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TutorialFirstTimeCheck : MonoBehaviour
{
    public static bool TutorialViewed;

    public void Start()
    {
        GetTutorialViewStatus();
    }

    public void ViewTutorial()
    {
        MarkTutorialAsViewed();

        GameManager.CurrentGameMode = SkibbittGame.GameMode.Tutorial;
        GameManager.CurrentDifficulty = SkibbittGame.PuzzleDifficulty.Tutorial;

        GameManager.CreateNewGame(0);

        SceneManager.LoadScene(4);
    }

    public void CancelTutorial()
    {
        MarkTutorialAsViewed();
    }

    private void GetTutorialViewStatus()
    {
        int ViewedFlag = PlayerPrefs.GetInt(TutorialManager.SkibbittTutorialViewedKey, 0);

        // Any nonzero stored value counts as viewed, and a missing key reads as 0.
        TutorialViewed = (ViewedFlag != 0);
    }

    private void MarkTutorialAsViewed()
    {
        PlayerPrefs.SetInt(TutorialManager.SkibbittTutorialViewedKey, 1);
        TutorialViewed = true;
    }
}
