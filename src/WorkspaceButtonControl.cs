/*
 * Serves every workspace and game button. `ButtonID` chooses which interactable rule `Update`
 * applies each frame, and the public methods are the click handlers, which forward to
 * `GameManager`, `HintManager` or `AdManager`. `Update` does nothing until `GameManager` is
 * initialized, and an ID outside the listed constants leaves the button's state untouched, because
 * the switch has no default case.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class WorkspaceButtonControl : MonoBehaviour
{
    /// <summary>
    /// IDs 1 to 4 are game-level buttons and 10 to 12 are workspace buttons. They must match the
    /// value set on each button's component.
    /// </summary>
    public const int ButtonIDResetGame = 1;
    public const int ButtonIDNewGame = 2;
    public const int ButtonIDHintUse = 3;
    public const int ButtonIDSocialMedia = 4;

    public const int ButtonIDBookmark = 10;
    public const int ButtonIDClear = 11;
    public const int ButtonIDUndo = 12;

    public int ButtonID = ButtonIDResetGame;
    private string SkibbittAppToken = "";

    //-----------------------------------------
    public void Start()
    {
        SkibbittAppToken = PlayerPrefs.GetString(UserManager.SkibbitAppTokenKey, "");
    }

    private void Update()
    {
        if (GameManager.IsInitialized)
        {
            switch (ButtonID)
            {
                case ButtonIDClear:
                    // Clear is enabled as soon as the workspace holds any ellitt.
                    gameObject.GetComponent<Button>().interactable = 
                        (GameManager.GameCore.Workspace.Ellitts.Count > 0 &&
                        !GameManager.IsGeneratingNewGame);
                    break;
                case ButtonIDUndo:
                    // Undo needs `CurrentRound` above 1, so it stays disabled in round 1 and after
                    // completion.
                    gameObject.GetComponent<Button>().interactable = 
                        (GameManager.GameCore.CurrentRound > 1 &&
                        !GameManager.IsGeneratingNewGame &&
                        !GameManager.GameCore.IsComplete);
                    break;
                // This uses the same rule as the hints button in `WorkspaceActionControl`.
                case ButtonIDHintUse:
                    gameObject.GetComponent<Button>().interactable = 
                        (!HintManager.HintsActive &&
                        !GameManager.GameCore.IsComplete &&
                        !GameManager.IsGeneratingNewGame && 
                        (HintManager.GetTotalAvailableHints() > 0 
                        || UserManager.IsPlayTester));
                    break;
                case ButtonIDSocialMedia:
                    gameObject.GetComponent<Button>().interactable = 
                        (GameManager.GameCore.IsComplete && 
                        !GameManager.IsGeneratingNewGame);
                    break;
                case ButtonIDResetGame:
                    gameObject.GetComponent<Button>().interactable = !GameManager.IsGeneratingNewGame;
                    break;
                case ButtonIDNewGame:
                    gameObject.GetComponent<Button>().interactable = !GameManager.IsGeneratingNewGame;
                    break;
                case ButtonIDBookmark:
                    gameObject.GetComponent<Button>().interactable =
                        (!GameManager.IsGeneratingNewGame &&
                        !GameManager.GameCore.IsComplete &&
                        GameManager.CanBookmarkWorkspace());
                    break;
            }
        }
    }
    //--------------------------------------

    public void AcceptWorkspace()
    {
        GameManager.AcceptWorkspace();
    }

    public void ClearWorkspace()
    {
        GameManager.ClearWorkspace();
    }

    public void BookmarkWorkspace()
    {
        GameManager.AddWorkspaceToBookmarks();
    }

    public void ShowHints()
    {
        // Only the flag is set; panels and tiles read it on their next `Update`.
        HintManager.HintsActive = true;
    }

    public void Undo()
    {
        GameManager.Undo(1);
    }

    public void ResetCurrentGame()
    {
        GameManager.ResetGame();
    }

    public void CreateNewGame()
    {
        if (!UserManager.IsAdFreeUser)
        {
            // This only arms an ad; `AdManager` still waits for its countdown, a loaded ad and a
            // completed game.
            AdManager.TriggerNextAd = true;
        }

        if (GameManager.CurrentGameMode == SkibbittGame.GameMode.Daily)
        {
            // Daily mode returns to the main menu instead of generating a new game, with the ad
            // already armed.
            SceneManager.LoadScene((int)Globals.SceneIndex.MAIN_MENU);
        }
        else
        {
            // The generating flag is set first, which disables every button gated on it while the
            // new game is built. The new game reuses the current `EllittsAddedPerRound`.
            GameManager.IsGeneratingNewGame = true;
            GameManager.CreateNewGame(GameManager.GameCore.EllittsAddedPerRound);
        }
    }
}
