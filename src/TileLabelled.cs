/*
 * Shows one board tile, looked up through `GameManager.GetEllitt` by round, column and position,
 * as a sprite plus its text, refreshing every frame once the game is initialized. A click turns
 * into a selection only when the tile is real, the mode isn't Quick, no new game is being
 * generated, and the tile is in column 1 of round 0 or column 0 of a later round; for example,
 * round 2, column 1 ignores clicks.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class TileLabelled : MonoBehaviour, IPointerClickHandler
{
    public int RoundNumber = 0;
    public int ColumnID = 0;
    public int PositionID = 0;

    public GameObject TileImage;
    public GameObject Label;

    // Update is called once per frame
    public void Update()
    {
        if (GameManager.IsInitialized)
        {
            UpdateTile();
        }
    }

    protected void UpdateTile()
    {
        Ellitt _ellitt = GameManager.GetEllitt(RoundNumber, ColumnID, PositionID);
        Image _tile = TileImage.GetComponent<Image>();
        TMP_Text _label = Label.GetComponent<TMP_Text>();

        if (_tile != null)
        {
            _tile.sprite = SkibbittTileManager.GetSkibbittTile(_ellitt);
        }

        if (_label != null)
        {
            _label.text = _ellitt.ToString();
        }
    }

    public void OnPointerClick(PointerEventData _ptrData)
    {
        Ellitt _ellitt = GameManager.GetEllitt(RoundNumber, ColumnID, PositionID);

        if ((_ellitt != Ellitt.Dummy) &&
            (GameManager.CurrentGameMode != SkibbittGame.GameMode.Quick) &&
            (!GameManager.IsGeneratingNewGame) &&
            ((RoundNumber == 0 && ColumnID == 1) || (RoundNumber > 0 && ColumnID == 0) ) )
        {
            GameManager.SelectEllitt(_ellitt);
        }
    }

}
