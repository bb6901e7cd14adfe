using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Button handlers that set GameManager's shared flags and load scenes by build index. The main
/// menu flow is SetGameMode, which turns on difficulty selection, then PlayGame, which creates the
/// game and opens the board.
/// </summary>
public class SceneNavigation : MonoBehaviour
{
    private const int SplashScreenSceneID = 0;
    private const int MainMenuSceneID = 1;
    private const int GameBoardSceneID = 2;
    private const int CreditsScreenID = 3;
    private const int TutorialSceneID = 4;

    public void SetScene(int SceneID)
    {
        // Loading the board directly when no game has been set up first creates one with
        // difficulty 0.
        if (SceneID == GameBoardSceneID) {
            if (!GameManager.IsInitialized) // Board has not been created yet
            {
                GameManager.IsGeneratingNewGame = true;
                GameManager.CreateNewGame(0);
            }
        }
        SceneManager.LoadScene(SceneID);
    }

    public void PlayGame(int Difficulty)
    {
        int DifficultyToUse = Difficulty;
        // A negative difficulty is replaced by GameCore.EllittsAddedPerRound, and that number is
        // used as the difficulty.
        if (DifficultyToUse < 0)
        {
            DifficultyToUse = GameManager.GameCore.EllittsAddedPerRound;
        }
        GameManager.CurrentDifficulty = (SkibbittGame.PuzzleDifficulty)DifficultyToUse;
        GameManager.IsSettingDifficulty = false;
        GameManager.IsGeneratingNewGame = true;
        GameManager.CreateNewGame(DifficultyToUse);
        SetScene(GameBoardSceneID);
    }

    public void SelectDifficulty()
    {
        GameManager.IsSettingDifficulty = true;
    }

    public void SetGameMode(int GameMode)
    {
        // Only values 0 to 3 are accepted; any other value is ignored and nothing changes.
        if (GameMode < 0 || GameMode > 3)
        {
            return;
        }
        GameManager.IsSettingDifficulty = true;
        GameManager.CurrentGameMode = (SkibbittGame.GameMode)GameMode;
        AdManager.TriggerActivity();
    }

    public void CancelDifficultySelection()
    {
        GameManager.IsSettingDifficulty = false;
    }

    public void ResetCurrentGame()
    {
        GameManager.ResetGame();
    }

    public void ShowTutorial()
    {
        GameManager.CurrentGameMode = SkibbittGame.GameMode.Tutorial;
        GameManager.CurrentDifficulty = SkibbittGame.PuzzleDifficulty.Tutorial;
        GameManager.CreateNewGame(0);
        SceneManager.LoadScene(TutorialSceneID);
    }

    public void ExitGame()
    {
        Application.Quit();
    }
}
