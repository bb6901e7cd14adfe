/*
 * Runs the tutorial scene: one overlay panel shows at a time, and most panels loop a scripted demo
 * that changes the live game through GameManager while a hand-pointer image marks the tile or
 * control in use. Start marks the tutorial as seen and opens panel 0. PreviousPanel and NextPanel
 * move between panels, and each calls SetAnimationParameters to reset and then
 * ShowNextAnimationFrame to play step 0. Update keeps only the current overlay active and, when
 * the current step's time is up, advances the step cyclically and plays it. Board helpers act only
 * once GameManager is initialized, and they rebuild the Ellitt lookup after each change.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour
{
    /// <summary>
    /// Pointer images indexed as HandPointers[row].objects[column]. PointToTile reaches rows 0 to 2
    /// as round minus one, and rows 3 and 4 are reached only through direct ShowHandPointer calls.
    /// </summary>
    public List<GameObjectList> HandPointers;
    /// <summary>
    /// One overlay per tutorial panel. The count bounds NextPanel, and a panel index with no script
    /// just shows its overlay without animation.
    /// </summary>
    public List<GameObject> OverlayPanels;
    /// <summary>
    /// PlayerPrefs key that TutorialFirstTimeCheck also reads and writes; any nonzero value means
    /// viewed.
    /// </summary>
    public const string SkibbittTutorialViewedKey = "SkibbittTutorialViewed";

    /// <summary>
    /// Wrapper so that a list of lists can be serialized and edited in the Inspector.
    /// </summary>
    [System.Serializable]
    public class GameObjectList
    {
        public List<GameObject> objects;
    }

    private int _currentTutorialPanel = 0;
    /// <summary>
    /// Loop length of the current panel's script; zero disables the step timer in Update.
    /// </summary>
    private int _currentFrameTotalSteps;
    private int _currentStep;
    /// <summary>
    /// Seconds that the step now on screen stays before Update advances. Each step case sets it
    /// when played, so it times that step, not the next one.
    /// </summary>
    private float _currentStepTime;
    private float _lastTime;
    /// <summary>
    /// True until the first frame after a panel change has played, so in panels 1 to 3 the step 0
    /// pointer at (3, 2) appears on repeats of the loop but not on the first pass.
    /// </summary>
    private bool _isFirstStep;

    private void Start()
    {
        // Recorded on entry, so reaching this scene by any route counts as having viewed the
        // tutorial.
        MarkTutorialViewed();
        _currentTutorialPanel = 0;
        SetAnimationParameters();
        ShowNextAnimationFrame();
    }
    private void Update()
    {
        // Reapplied every frame, so a change to _currentTutorialPanel shows on the next frame
        // without explicit activation calls.
        for (int i = 0; i < OverlayPanels.Count; i++)
        {
            OverlayPanels[i].SetActive(i == _currentTutorialPanel);
        }

        // The step count guard skips static panels and also keeps the modulo below from dividing
        // by zero.
        if ((_currentFrameTotalSteps > 0)&&(Mathf.Abs(Time.time - _lastTime) >= _currentStepTime))
        {
            // Timing restarts from this frame, so a step lasts at least its time and up to one
            // frame longer; delays are not caught up.
            _lastTime = Time.time;
            // Wraps to step 0 after the last step; panel 1 with 8 steps goes 6, 7, 0, and step 0
            // clears the board and restarts the demo.
            _currentStep = (_currentStep + 1) % _currentFrameTotalSteps;
            ShowNextAnimationFrame();
        }

    }

    /// <summary>
    /// Stops at panel 0; otherwise it resets the board and replays the new panel from step 0.
    /// </summary>
    public void PreviousPanel()
    {
        if (_currentTutorialPanel > 0)
        {
            _currentTutorialPanel--;
            SetAnimationParameters();
            ShowNextAnimationFrame();
        }
    }
    /// <summary>
    /// Stops at the last overlay; the reset and replay work as in PreviousPanel.
    /// </summary>
    public void NextPanel()
    {
        if (_currentTutorialPanel < (OverlayPanels.Count-1))
        {
            _currentTutorialPanel++;
            SetAnimationParameters();
            ShowNextAnimationFrame();
        }
    }
    public void MainMenu()
    {
        SceneManager.LoadScene((int)Globals.SceneIndex.MAIN_MENU);
    }

    /// <summary>
    /// Plays the current step of the current panel. Tile arguments are a 1-based round and a
    /// 0-based tile index, so SelectGameTile(3, 0) selects the first tile of GameRounds[2] and
    /// lights pointer row 2, column 0.
    /// </summary>
    private void ShowNextAnimationFrame()
    {
        // Panel 0 and panels above 6 have no script, so the board stays as SetAnimationParameters
        // cleared it.
        switch (_currentTutorialPanel)
        {
            case 0:
                break;
            // Panel 1 has 8 steps of 2 s each, a 16 s loop. It selects the first tile of rounds 3,
            // 2 and 1, deselects the round 3 and round 2 ones, then adds round 1 tiles 1 and 3.
            case 1:
                switch (_currentStep)
                {
                    case 0:
                        ClearGameBoard();
                        _currentStepTime = 2.0f;
                        // Hidden on the first pass after a panel change; on each later loop the
                        // pointer appears at row 3, column 2 as the board clears.
                        if (!_isFirstStep) { ShowHandPointer(3, 2); }
                        break;
                    case 1:
                        _currentStepTime = 2.0f;
                        SelectGameTile(3, 0);
                        break;
                    case 2:
                        _currentStepTime = 2.0f;
                        SelectGameTile(2, 0);
                        break;
                    case 3:
                        _currentStepTime = 2.0f;
                        SelectGameTile(1, 0);
                        break;
                    case 4:
                        _currentStepTime = 2.0f;
                        DeselectGameTile(3, 0);
                        break;
                    case 5:
                        _currentStepTime = 2.0f;
                        DeselectGameTile(2, 0);
                        break;
                    case 6:
                        _currentStepTime = 2.0f;
                        SelectGameTile(1, 1);
                        break;
                    case 7:
                        _currentStepTime = 2.0f;
                        SelectGameTile(1, 3);
                        break;
                }
                break;
            // Panel 2 has 16 steps in four groups. Each group clears the board, selects three
            // tiles and holds the result for 4 s, so one loop lasts (2+2+2+4) × 4 = 40 s.
            case 2:
                switch (_currentStep)
                {
                    case 0:
                        _currentStepTime = 2.0f;
                        ClearGameBoard();
                        if (!_isFirstStep) { ShowHandPointer(3, 2); }
                        break;
                    case 1:
                        _currentStepTime = 2.0f;
                        SelectGameTile(2, 0);
                        break;
                    case 2:
                        _currentStepTime = 2.0f;
                        SelectGameTile(1, 2);
                        break;
                    case 3:
                        // Held 4 s, twice a normal step, before step 4 clears the board again.
                        _currentStepTime = 4.0f;
                        SelectGameTile(1, 3);
                        break;
                    case 4:
                        _currentStepTime = 2.0f;
                        ClearGameBoard();
                        ShowHandPointer(3, 2);
                        break;
                    case 5:
                        _currentStepTime = 2.0f;
                        SelectGameTile(1, 0);
                        break;
                    case 6:
                        _currentStepTime = 2.0f;
                        SelectGameTile(1, 1);
                        break;
                    case 7:
                        _currentStepTime = 4.0f;
                        SelectGameTile(1, 3);
                        break;
                    case 8:
                        _currentStepTime = 2.0f;
                        ClearGameBoard();
                        ShowHandPointer(3, 2);
                        break;
                    case 9:
                        _currentStepTime = 2.0f;
                        SelectGameTile(2, 0);
                        break;
                    case 10:
                        _currentStepTime = 2.0f;
                        SelectGameTile(1, 1);
                        break;
                    case 11:
                        _currentStepTime = 4.0f;
                        SelectGameTile(1, 3);
                        break;
                    case 12:
                        _currentStepTime = 2.0f;
                        ClearGameBoard();
                        ShowHandPointer(3, 2);
                        break;
                    case 13:
                        _currentStepTime = 2.0f;
                        SelectGameTile(3, 0);
                        break;
                    case 14:
                        _currentStepTime = 2.0f;
                        SelectGameTile(2, 0);
                        break;
                    case 15:
                        _currentStepTime = 4.0f;
                        SelectGameTile(1, 0);
                        break;
                }
                break;
            // Panel 3 has 10 steps in a 22 s loop. It builds a three-tile workspace, bookmarks it,
            // edits the workspace, moves bookmark 0 back into the workspace and then removes that
            // bookmark.
            case 3:
                switch (_currentStep)
                {
                    case 0:
                        _currentStepTime = 2.0f;
                        ClearGameBoard();
                        if (!_isFirstStep) { ShowHandPointer(3, 2); }
                        break;
                    case 1:
                        _currentStepTime = 2.0f;
                        SelectGameTile(3, 0);
                        break;
                    case 2:
                        _currentStepTime = 2.0f;
                        SelectGameTile(2, 0);
                        break;
                    case 3:
                        _currentStepTime = 2.0f;
                        SelectGameTile(1, 0);
                        break;
                    case 4:
                        _currentStepTime = 4.0f;
                        // Stores nothing if CanBookmarkWorkspace fails, and then steps 7 and 9,
                        // which need a bookmark, change nothing.
                        BookmarkWorkspace();
                        ShowHandPointer(3, 0);
                        break;
                    case 5:
                        _currentStepTime = 2.0f;
                        DeselectGameTile(3, 0);
                        break;
                    case 6:
                        _currentStepTime = 2.0f;
                        SelectGameTile(1, 1);
                        break;
                    case 7:
                        _currentStepTime = 4.0f;
                        TransferBookmarkToWorkspace();
                        // Row 4 is used only in this panel. Step 8 moves the pointer to column 0,
                        // and step 9 removes the bookmark while the pointer stays there.
                        ShowHandPointer(4,1);
                        break;
                    case 8:
                        _currentStepTime = 1.0f;
                        ShowHandPointer(4,0);
                        break;
                    case 9:
                        _currentStepTime = 1.0f;
                        RemoveFirstBookmark();
                        break;
                }
                break;
            // Panel 4 has 12 steps. It accepts a round 1 selection, builds and accepts a round 2
            // one, then undoes, reselects a tile and undoes again, pointing at (3, 3) for each
            // undo.
            case 4:
                switch (_currentStep)
                {
                    case 0:
                        _currentStepTime = 2.0f;
                        ClearGameBoard();
                        break;
                    case 1:
                        _currentStepTime = 2.0f;
                        SelectGameTile(1, 0);
                        break;
                    case 2:
                        _currentStepTime = 2.0f;
                        SelectGameTile(1, 1);
                        break;
                    case 3:
                        _currentStepTime = 2.0f;
                        SelectGameTile(1, 3);
                        break;
                    case 4:
                        _currentStepTime = 4.0f;
                        // Pointer (3, 1) accompanies every accept in panels 4 to 6.
                        AcceptWorkspace();
                        ShowHandPointer(3,1);
                        break;
                    case 5:
                        _currentStepTime = 1.0f;
                        SelectGameTile(2, 0);
                        break;
                    case 6:
                        _currentStepTime = 2.0f;
                        SelectGameTile(2, 1);
                        break;
                    case 7:
                        _currentStepTime = 2.0f;
                        SelectGameTile(2, 2);
                        break;
                    case 8:
                        _currentStepTime = 4.0f;
                        AcceptWorkspace();
                        ShowHandPointer(3, 1);
                        break;
                    case 9:
                        _currentStepTime = 2.0f;
                        // Uses GameManager.Undo with no argument, unlike the Undo(3) used when
                        // clearing the board.
                        Undo();
                        ShowHandPointer(3, 3);
                        break;
                    case 10:
                        _currentStepTime = 2.0f;
                        SelectGameTile(2, 0);
                        break;
                    case 11:
                        _currentStepTime = 2.0f;
                        Undo();
                        ShowHandPointer(3, 3);
                        break;
                }
                break;
            // Panel 5 has 13 steps. It selects three tiles in each of rounds 1, 2 and 3 and
            // accepts after each round, holding the last accept for 4 s before the loop clears.
            case 5:
                switch (_currentStep)
                {
                    case 0:
                        _currentStepTime = 2.0f;
                        ClearGameBoard();
                        break;
                    case 1:
                        _currentStepTime = 2.0f;
                        SelectGameTile(1, 0);
                        break;
                    case 2:
                        _currentStepTime = 2.0f;
                        SelectGameTile(1, 1);
                        break;
                    case 3:
                        _currentStepTime = 2.0f;
                        SelectGameTile(1, 3);
                        break;
                    case 4:
                        _currentStepTime = 2.0f;
                        AcceptWorkspace();
                        ShowHandPointer(3, 1);
                        break;
                    case 5:
                        _currentStepTime = 1.0f;
                        SelectGameTile(2, 0);
                        break;
                    case 6:
                        _currentStepTime = 2.0f;
                        SelectGameTile(2, 1);
                        break;
                    case 7:
                        _currentStepTime = 2.0f;
                        SelectGameTile(2, 2);
                        break;
                    case 8:
                        _currentStepTime = 2.0f;
                        AcceptWorkspace();
                        ShowHandPointer(3, 1);
                        break;
                    case 9:
                        _currentStepTime = 2.0f;
                        SelectGameTile(3, 0);
                        break;
                    case 10:
                        _currentStepTime = 2.0f;
                        SelectGameTile(3, 1);
                        break;
                    case 11:
                        _currentStepTime = 2.0f;
                        SelectGameTile(3, 2);
                        break;
                    case 12:
                        _currentStepTime = 4.0f;
                        AcceptWorkspace();
                        ShowHandPointer(3, 1);
                        break;
                }
                break;
            // Panel 6 has 26 steps and is the only panel with hints active. It plays panel 5's
            // round-by-round accepts twice, using round 2 tiles 0, 1 and 3 in the first pass and
            // tiles 0, 1 and 2 in the second.
            case 6:
                switch (_currentStep)
                {
                    case 0:
                        _currentStepTime = 2.0f;
                        ClearGameBoard();
                        break;
                    case 1:
                        _currentStepTime = 2.0f;
                        SelectGameTile(1, 0);
                        break;
                    case 2:
                        _currentStepTime = 2.0f;
                        SelectGameTile(1, 1);
                        break;
                    case 3:
                        _currentStepTime = 2.0f;
                        SelectGameTile(1, 3);
                        break;
                    case 4:
                        _currentStepTime = 2.0f;
                        AcceptWorkspace();
                        ShowHandPointer(3, 1);
                        break;
                    case 5:
                        _currentStepTime = 1.0f;
                        SelectGameTile(2, 0);
                        break;
                    case 6:
                        _currentStepTime = 2.0f;
                        SelectGameTile(2, 1);
                        break;
                    case 7:
                        _currentStepTime = 2.0f;
                        SelectGameTile(2, 3);
                        break;
                    case 8:
                        _currentStepTime = 2.0f;
                        AcceptWorkspace();
                        ShowHandPointer(3, 1);
                        break;
                    case 9:
                        _currentStepTime = 2.0f;
                        SelectGameTile(3, 0);
                        break;
                    case 10:
                        _currentStepTime = 2.0f;
                        SelectGameTile(3, 1);
                        break;
                    case 11:
                        _currentStepTime = 2.0f;
                        SelectGameTile(3, 2);
                        break;
                    case 12:
                        _currentStepTime = 4.0f;
                        AcceptWorkspace();
                        ShowHandPointer(3, 1);
                        break;
                    case 13:
                        // Clearing at step 13 starts the second pass and also hides the pointer.
                        _currentStepTime = 2.0f;
                        ClearGameBoard();
                        break;
                    case 14:
                        _currentStepTime = 2.0f;
                        SelectGameTile(1, 0);
                        break;
                    case 15:
                        _currentStepTime = 2.0f;
                        SelectGameTile(1, 1);
                        break;
                    case 16:
                        _currentStepTime = 2.0f;
                        SelectGameTile(1, 3);
                        break;
                    case 17:
                        _currentStepTime = 2.0f;
                        AcceptWorkspace();
                        ShowHandPointer(3, 1);
                        break;
                    case 18:
                        _currentStepTime = 1.0f;
                        SelectGameTile(2, 0);
                        break;
                    case 19:
                        _currentStepTime = 2.0f;
                        SelectGameTile(2, 1);
                        break;
                    case 20:
                        _currentStepTime = 2.0f;
                        SelectGameTile(2, 2);
                        break;
                    case 21:
                        _currentStepTime = 2.0f;
                        AcceptWorkspace();
                        ShowHandPointer(3, 1);
                        break;
                    case 22:
                        _currentStepTime = 2.0f;
                        SelectGameTile(3, 0);
                        break;
                    case 23:
                        _currentStepTime = 2.0f;
                        SelectGameTile(3, 1);
                        break;
                    case 24:
                        _currentStepTime = 2.0f;
                        SelectGameTile(3, 2);
                        break;
                    case 25:
                        _currentStepTime = 4.0f;
                        AcceptWorkspace();
                        ShowHandPointer(3, 1);
                        break;
                }
                break;
        }
        // Cleared after the first call that follows a panel change, whatever panel or step was
        // played.
        _isFirstStep = false;
    }
    /// <summary>
    /// Resets state for a newly chosen panel: hints on only for panel 6, the step count set, the
    /// board cleared and the timer restarted at step 0. It must run before ShowNextAnimationFrame
    /// after each panel change, because that call relies on _currentStep being 0 and _isFirstStep
    /// being true.
    /// </summary>
    private void SetAnimationParameters()
    {
        HintManager.HintsActive = false;

        switch (_currentTutorialPanel)
        {
            case 1:
                // Each count equals the number of step cases for that panel in
                // ShowNextAnimationFrame. A step with no case does nothing and keeps the previous
                // step time, and a case beyond the count is never played.
                _currentFrameTotalSteps = 8;
                // Replaced by step 0's own time as soon as ShowNextAnimationFrame runs after this.
                _currentStepTime = 2.0f;
                break;
            case 2:
                _currentFrameTotalSteps = 16;
                _currentStepTime = 2.0f;
                break;
            case 3:
                _currentFrameTotalSteps = 10;
                _currentStepTime = 2.0f;
                break;
            case 4:
                _currentFrameTotalSteps = 12;
                _currentStepTime = 2.0f;
                break;
            case 5:
                _currentFrameTotalSteps = 13;
                _currentStepTime = 2.0f;
                break;
            case 6:
                HintManager.HintsActive = true;
                _currentFrameTotalSteps = 26;
                _currentStepTime = 2.0f;
                break;
            // Panel 0 and any panel past 6 stay static, and zero steps stops Update's timer.
            default:
                _currentFrameTotalSteps = 0;
                _currentStepTime = 0.0f;
                break;
        }
        ClearGameBoard();
        _currentStep = 0;
        // Restarting the timer gives step 0 its full time; without it, Update could advance at
        // once on the previous panel's timing.
        _lastTime = Time.time;
        _isFirstStep = true;
    }
    /// <summary>
    /// Empties bookmarks and workspace, deselects every tile and rebuilds the lookup. The pointer
    /// is hidden even when GameManager is not initialized.
    /// </summary>
    private void ClearGameBoard()
    {
        if (GameManager.IsInitialized)
        {
            GameManager.ClearBookmarks();
            GameManager.ClearWorkspace();
            DeselectAllGameTiles();
            GameManager.CreateEllittLookup();
        }
        HideHandPointer();
    }

    /// <summary>
    /// The pointer moves even when the selection is skipped for an uninitialized game or an
    /// out-of-range index, because PointToTile runs regardless.
    /// </summary>
    private void SelectGameTile(int GameRound, int TileIndex)
    {
        SetGameTileState(GameRound, TileIndex, true);
        PointToTile(GameRound, TileIndex);
    }
    private void DeselectGameTile(int GameRound, int TileIndex)
    {
        SetGameTileState(GameRound, TileIndex, false);
        PointToTile(GameRound, TileIndex);
    }
    /// <summary>
    /// Runs Undo(3) first, then deselects every Ellitt in every round's AvailableTiles directly, so
    /// no tile stays marked.
    /// </summary>
    private void DeselectAllGameTiles()
    {
        if (GameManager.IsInitialized)
        {
            GameManager.Undo(3);

            for (int RoundIndex = 0; RoundIndex < GameManager.GameCore.GameRounds.Count; RoundIndex++)
            {
                for (int EllittSlot = 0; EllittSlot < GameManager.GameCore.GameRounds[RoundIndex].AvailableTiles.Ellitts.Count; EllittSlot++)
                {
                    GameManager.GameCore.GameRounds[RoundIndex].AvailableTiles.Ellitts[EllittSlot].Deselect();
                }
            }

        }
    }
    /// <summary>
    /// True selects the tile and adds it to the workspace, and false deselects it and removes it.
    /// An out-of-range round or tile is ignored; round 0 gives index -1 and does nothing.
    /// </summary>
    private void SetGameTileState(int GameRound, int TileIndex, bool OnOrOff)
    {
        if (GameManager.IsInitialized)
        {
            int RoundIndex = GameRound - 1;
            if (RoundIndex >=0 && RoundIndex < GameManager.GameCore.GameRounds.Count)
            {
                if (TileIndex >= 0 && TileIndex < GameManager.GameCore.GameRounds[RoundIndex].AvailableTiles.Ellitts.Count)
                {
                    Ellitt ActiveEllitt = GameManager.GameCore.GameRounds[RoundIndex].AvailableTiles.Ellitts[TileIndex];

                    if (OnOrOff == true)
                    {
                        GameManager.GameCore.GameRounds[RoundIndex].AvailableTiles.Ellitts[TileIndex].Select();
                        GameManager.AddEllittToWorkspace(ActiveEllitt);
                    }
                    else
                    {
                        GameManager.GameCore.GameRounds[RoundIndex].AvailableTiles.Ellitts[TileIndex].Deselect();
                        GameManager.RemoveEllittFromWorkspace(ActiveEllitt);
                    }
                    // Lookup rebuilt after each change, as in the other board helpers.
                    GameManager.CreateEllittLookup();
                }
            }
        }
    }
    /// <summary>
    /// Uses the same CanBookmarkWorkspace check as bookmarking; if the check fails, the step passes
    /// with the workspace unchanged.
    /// </summary>
    private void AcceptWorkspace()
    {
        if (GameManager.IsInitialized)
        {
            if (GameManager.CanBookmarkWorkspace())
            {
                GameManager.AcceptWorkspace();
                GameManager.CreateEllittLookup();
            }
        }
    }
    private void BookmarkWorkspace()
    {
        if (GameManager.IsInitialized)
        {
            if (GameManager.CanBookmarkWorkspace())
            {
                GameManager.AddWorkspaceToBookmarks();
                GameManager.CreateEllittLookup();
            }
        }
    }
    /// <summary>
    /// Always works on bookmark 0, so the scripts rely on a single bookmark; with none, the step
    /// does nothing.
    /// </summary>
    private void TransferBookmarkToWorkspace()
    {
        if (GameManager.IsInitialized)
        {
            if (GameManager.GameCore.Bookmarks.Count > 0)
            {
                GameManager.TransferBookmarkToWorkspace(0);
                GameManager.CreateEllittLookup();
            }
        }
    }
    /// <summary>
    /// Like the transfer, acts only on bookmark 0 and skips when the list is empty.
    /// </summary>
    private void RemoveFirstBookmark()
    {
        if (GameManager.IsInitialized)
        {
            if (GameManager.GameCore.Bookmarks.Count > 0)
            {
                GameManager.RemoveBookmark(0);
                GameManager.CreateEllittLookup();
            }
        }
    }
    /// <summary>
    /// Does nothing before GameManager is initialized.
    /// </summary>
    private void Undo()
    {
        if (GameManager.IsInitialized)
        {
            GameManager.Undo();
            GameManager.CreateEllittLookup();
        }
    }
    private void HideHandPointer()
    {
        // Row and column -1 match no pointer, so every pointer becomes transparent.
        ShowHandPointer(-1, -1);
    }
    private void PointToTile(int Round, int TileIndex)
    {
        // Tile pointers for round N sit in row N - 1; round 1, tile 3 lights row 0, column 3.
        ShowHandPointer(Round - 1, TileIndex);
    }
    /// <summary>
    /// Makes every pointer image fully transparent except the one at (Row, Column), which becomes
    /// opaque white. Out-of-range arguments hide them all, and objects without an Image are
    /// skipped; objects stay active, and only their colour changes.
    /// </summary>
    private void ShowHandPointer(int Row, int Column)
    {
        for (int r = 0; r < HandPointers.Count; r++)
        {
            for (int c = 0; c < HandPointers[r].objects.Count; c++)
            {
                Color DesiredColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
                if ( (r == Row) && (c == Column))
                {
                    DesiredColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                }

                Image myImage = HandPointers[r].objects[c].GetComponent<Image>();
                if (myImage != null)
                {
                    myImage.color = DesiredColor;
                }
            }
        }
    }
    /// <summary>
    /// Writes only the stored preference; TutorialFirstTimeCheck.TutorialViewed picks it up when
    /// that component next reads it in Start.
    /// </summary>
    private void MarkTutorialViewed()
    {
        PlayerPrefs.SetInt(SkibbittTutorialViewedKey, 1);
    }
}
