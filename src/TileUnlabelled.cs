/*
 * Shows one board tile as a sprite only. It blanks the best-chain tiles until the game is complete
 * and pulses the brightness of the selected tiles in column 0 for the current or later rounds. A
 * click either selects the tile, under the same round and column rule as the labelled tile, or, on
 * a bookmark tile, moves that bookmark into the workspace.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.EventSystems;

public class TileUnlabelled : MonoBehaviour, IPointerClickHandler
{
    public int RoundNumber = 0;
    public int ColumnID = 0;
    public int PositionID = 0;

    public bool IsBestChainTile = false;
    public bool IsBookmarkTile = false;

    private const float AnimationPace = 0.05f;
    private const int AnimationSpeed = 10;
    private const int AnimationMax = 300;
    private const int AnimationMin = 128;

    /// <summary>
    /// These are static, so every tile shares one pulse phase. The first tile to update after 0.05
    /// s advances it, and the rest read the same value in that frame.
    /// </summary>
    private static int AnimationDirection = 0;
    private static int AnimationState = 0;
    private static float AnimationTimer = 0f;

    // Start is called before the first frame update
    void Start()
    {
        // The pulse starts at full brightness and dims by 10 per step.
        AnimationDirection = -1 * AnimationSpeed;
        AnimationState = AnimationMax;
        AnimationTimer = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.IsInitialized)
        {
            UpdateTile();
        }
    }

    protected void UpdateTile()
    {
        Ellitt _ellitt = GameManager.GetEllitt(RoundNumber, ColumnID, PositionID);
        Image _tile = gameObject.GetComponent<Image>();

        if (_tile != null)
        {
            if (IsBestChainTile && !GameManager.GameCore.IsComplete)
            {
                // A best-chain tile draws a Dummy copy, hiding the answer until the game is
                // complete.
                _ellitt = new Ellitt(Ellitt.Dummy);
            }

            _tile.sprite = SkibbittTileManager.GetSkibbittTile(_ellitt);
            // Resetting to white every frame means only tiles that pass the check below are
            // dimmed.
            _tile.color = new Color(1f, 1f, 1f, 1);

            if (GameManager.IsInitialized)
            {
                if ((_ellitt.IsSelected) && (ColumnID == 0) && !(RoundNumber < GameManager.GameCore.CurrentRound))
                {
                    // One step every 0.05 s: falling from 300 to 128 takes 18 steps, the last
                    // clamped, so each half-cycle lasts about 0.9 s.
                    if (Mathf.Abs(Time.time - AnimationTimer) >= AnimationPace)
                    {
                        AnimationTimer = Time.time;

                        AnimationState += AnimationDirection;
                        if (AnimationState >= AnimationMax)
                        {
                            AnimationState = AnimationMax;
                            AnimationDirection = -1 * AnimationDirection;
                        }
                        if (AnimationState <= AnimationMin)
                        {
                            AnimationState = AnimationMin;
                            AnimationDirection = -1 * AnimationDirection;
                        }
                    }

                    // Values are divided by 255, so states from 255 to 300 clamp to full
                    // brightness and the tile lingers bright at the top. For example, 200 gives
                    // about 0.78.
                    float _color = AnimationState / 255f;

                    if (_color > 1)
                        _color = 1;

                    // A finished game stops the visible pulse at full brightness.
                    if (GameManager.GameCore.IsComplete)
                        _color = 1;

                    _tile.color = new Color(_color, _color, _color, 1);
                }
            }
        }
    }

    public void OnPointerClick(PointerEventData _ptrData)
    {
        Ellitt _ellitt = GameManager.GetEllitt(RoundNumber, ColumnID, PositionID);

        // Bookmark tiles skip the round and column rule but still need a real tile and no game
        // being generated.
        if ((_ellitt != Ellitt.Dummy) &&
            (!GameManager.IsGeneratingNewGame) &&
            ( ((RoundNumber == 0 && ColumnID == 1) || (RoundNumber > 0 && ColumnID == 0)) || IsBookmarkTile))
        {
            if (IsBookmarkTile)
            {
                // A bookmark tile passes its `ColumnID` to `TransferBookmarkToWorkspace` instead
                // of selecting.
                GameManager.TransferBookmarkToWorkspace(ColumnID);
            }
            else
            {
                GameManager.SelectEllitt(_ellitt);
            }
        }
    }
}
