/*
 * Every frame, fills a round's summary panel: one star image per rating category, a title label,
 * the triplitt's score and a running total. `RoundNumber` 0 shows the live workspace, and N shows
 * `GameRounds[N-1]`, either its selected triplitt or, on the best panel, its best one. When
 * `HintManager.HintsActive` is set, best values are revealed and labels are coloured: green where
 * the player matches the best, red where not, cyan where a best value is shown in place of a
 * missing choice. The best panel shows "???" until hints are on or the game is complete. Drags
 * reset the ad idle clock and may set `GameManager.DragState`.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

using TMPro;

public class TriplittPanelControl : MonoBehaviour, IDragHandler, IEndDragHandler
{
    public int RoundNumber = 0;
    public bool IsBestTriplittPanel = false;

    /// <summary>
    /// The number of entries sets how many rating categories the loop draws.
    /// </summary>
    public List<GameObject> RatingStars = new List<GameObject>();
    public GameObject TriplittLabel = null;
    public GameObject ScoreLabel = null;
    public GameObject TotalScoreLabel = null;

    void Update()
    {
        if (GameManager.IsInitialized)
        {
            UpdateControls();
        }
    }

    private void UpdateControls()
    {
        int _count = RatingStars.Count;
        Triplitt _playersTriplitt = null;        
        int _rating = 0;
        int _totalScore = 0;
        Sprite _ratingGraphic = null;
        // This starts as all-Dummy so hint ratings and comparisons still have a value when no
        // round lookup applies.
        Triplitt _bestTripPlayerMatches = new Triplitt(Ellitt.Dummy, Ellitt.Dummy, Ellitt.Dummy);
        string _ratingDesc = ""; 

        // A `RoundNumber` above the round count leaves `_playersTriplitt` null, which leads to the
        // default titles and a score of 0.
        if (RoundNumber >= 0 && RoundNumber <= GameManager.GameCore.GameRounds.Count)
        {
            if (RoundNumber == 0)
            {
                // The workspace is copied into a fresh triplitt of three Dummy slots, so unfilled
                // slots stay Dummy. Example: with two tiles placed, the third slot is Dummy, so
                // the stars show hint ratings or 0.
                _playersTriplitt = new Triplitt(Ellitt.Dummy, Ellitt.Dummy, Ellitt.Dummy);
                
                // The hint target for the workspace is the current round's best triplitt, and only
                // for rounds 1 to 3.
                if (GameManager.GameCore.CurrentRound >= 1 && GameManager.GameCore.CurrentRound <= 3)
                {
                    _bestTripPlayerMatches = new Triplitt(
                        GameManager.GameCore.GameRounds[GameManager.GameCore.CurrentRound - 1].BestTriplitt);
                }

                for (int i = 0; i < GameManager.GameCore.Workspace.Ellitts.Count; i++)
                {
                    // Workspace ellitts beyond the triplitt's slot count are ignored.
                    if (i < _playersTriplitt.Ellitts.Count)
                        _playersTriplitt.Ellitts[i] = GameManager.GameCore.Workspace.Ellitts[i];
                }
            }
            else
            {
                _bestTripPlayerMatches = new Triplitt(GameManager.GameCore.GameRounds[RoundNumber - 1].BestTriplitt);

                if (IsBestTriplittPanel)
                {
                    // The best panel reads the round's best triplitt directly; it is only read
                    // here.
                    _playersTriplitt = GameManager.GameCore.GameRounds[RoundNumber - 1].BestTriplitt;
                }
                else
                {
                    _playersTriplitt = GameManager.GameCore.GameRounds[RoundNumber - 1].SelectedTriplitt;
                }
            }
        }

        for (int i = 0; i < _count; i++)
        {
            // While a choice is missing or incomplete, a star shows the best triplitt's rating
            // plus 4 when hints are on, and 0 otherwise. Example: a best rating of 2 draws star 6.
            if (_playersTriplitt == null ||
                (_playersTriplitt != null && _playersTriplitt.Ellitts.Contains(Ellitt.Dummy)))
            {                
                if (HintManager.HintsActive)
                {
                    _rating = 4 + _bestTripPlayerMatches.GetRating(i);
                }
                else
                {
                    _rating = 0;
                }
            }
            else
            {
                _rating = _playersTriplitt.GetRating(i);
            }

            // A hidden best panel forces every star to rating 0.
            if (IsBestTriplittPanel && !HintManager.HintsActive && !GameManager.GameCore.IsComplete)
            {
                _rating = 0;
                _ratingDesc = "???";
            }
            else
            {
                _ratingDesc = GetRatingDescription(i, _rating);
            }

            _ratingGraphic = SkibbittTileManager.GetRatingStar(_rating);

            if (i < this.RatingStars.Count) //validation
            {
                this.RatingStars[i].GetComponent<Image>().sprite = _ratingGraphic;
            }
        }

        TMP_Text _label = TriplittLabel.GetComponent<TMP_Text>();
        if (_label != null)
        {
            // Colours are reset every frame so hint colours from an earlier frame don't linger.
            _label.color = Color.white;

            if (IsBestTriplittPanel && !HintManager.HintsActive && !GameManager.GameCore.IsComplete)
            {
                _label.text = "Best Chain Triplitt: ???";
            }
            else
            {
                // Null here means the round is out of range or its selected triplitt is null. On a
                // player panel with hints on, the best triplitt is previewed in cyan.
                if (_playersTriplitt == null)
                {
                    if (!IsBestTriplittPanel && HintManager.HintsActive)
                    {
                        _label.text = _bestTripPlayerMatches.ToString();
                        _label.color = new Color(0, 1, 1, 1);
                    }
                    else
                    {
                        _label.text = "Selected Triplitt";

                        if (IsBestTriplittPanel)
                            _label.text = "Best Chain Triplitt";

                        // Round 0 overrides the other titles.
                        if (RoundNumber == 0)
                            _label.text = "Workspace";
                    }
                }
                else
                {
                    _label.text = "Selected Triplitt: ";

                    if (IsBestTriplittPanel)
                        _label.text = "Best Chain Triplitt: ";
                    
                    if (RoundNumber == 0)
                    {
                        _label.text = "Workspace";

                        // The workspace title includes the triplitt text only when all three slots
                        // are filled.
                        if(!_playersTriplitt.Ellitts.Contains(Ellitt.Dummy))
                        {
                            _label.text += ": " + _playersTriplitt.ToString();
                        }
                    }
                    else
                    {
                        _label.text += _playersTriplitt.ToString();
                    }

                    if (!IsBestTriplittPanel && !GameManager.GameCore.IsComplete && HintManager.HintsActive)
                    {
                        // The casts make `==` use `Groupitt`'s operator for the green or red match
                        // colour.
                        if ((Groupitt)_playersTriplitt == (Groupitt)_bestTripPlayerMatches)
                        {
                            _label.color = new Color(0, 1, 0, 1);
                        }
                        else
                        {
                            _label.color = new Color(1, 0, 0, 1);
                        }
                    }
                }
            }
        }

        TMP_Text _scoreLabel = ScoreLabel.GetComponent<TMP_Text>();
        if (_scoreLabel != null)
        {
            _scoreLabel.color = Color.white;

            if (IsBestTriplittPanel && !HintManager.HintsActive && !GameManager.GameCore.IsComplete)
            {
                _scoreLabel.text = "???";
            }
            else
            {
                if (_playersTriplitt == null)
                {
                    // A missing choice with hints on previews the best score in cyan, but not once
                    // the game is complete.
                    if (!GameManager.GameCore.IsComplete && !IsBestTriplittPanel && HintManager.HintsActive)
                    {
                        _scoreLabel.text = _bestTripPlayerMatches.Score.ToString();
                        _scoreLabel.color = new Color(0, 1, 1, 1);
                    }
                    else
                    {
                        _scoreLabel.text = "0";
                    }
                }
                else
                {
                    _scoreLabel.text = _playersTriplitt.Score.ToString();

                    if (HintManager.HintsActive && !GameManager.GameCore.IsComplete && !IsBestTriplittPanel)
                    {
                        // Only the scores are compared, so a different triplitt with an equal
                        // score still turns green.
                        if (_playersTriplitt.Score == _bestTripPlayerMatches.Score)
                        {
                            _scoreLabel.color = new Color(0, 1, 0, 1);
                        }
                        else
                        {
                            _scoreLabel.color = new Color(1, 0, 0, 1);
                        }
                    }
                }
            }
        }

        TMP_Text _totalScoreLabel = TotalScoreLabel.GetComponent<TMP_Text>();
        if (_totalScoreLabel != null)
        {
            _totalScoreLabel.color = Color.white;

            if (IsBestTriplittPanel && !HintManager.HintsActive && !GameManager.GameCore.IsComplete)
            {
                _totalScoreLabel.text = "???";
            }
            else
            {
                if (GameManager.IsInitialized)
                {
                    int _bestChainScore = 0;
                    // The workspace total sums the rounds before the current one. Example: for
                    // `CurrentRound` 3 it sums `GameRounds[0]` and `[1]`, adding selected scores,
                    // or the best scores of unchosen rounds when hints are on.
                    if (RoundNumber == 0)
                    {
                        for (int i = 0; i < GameManager.GameCore.CurrentRound - 1; i ++)
                        {
                            _bestChainScore += GameManager.GameCore.GameRounds[i].BestTriplitt.Score;

                            if (GameManager.GameCore.GameRounds[i].SelectedTriplitt == null)
                            {
                                if (!IsBestTriplittPanel && HintManager.HintsActive)
                                {
                                    _totalScore += GameManager.GameCore.GameRounds[i].BestTriplitt.Score;
                                }
                            }
                            else
                            {
                                _totalScore += GameManager.GameCore.GameRounds[i].SelectedTriplitt.Score;
                            }
                        }

                        // Once the workspace forms a triplitt, its score and the current round's
                        // best are added, and the two totals are compared for green or red.
                        if (GameManager.GameCore.Workspace.IsTriplitt)
                        {
                            Triplitt _triWorkspace = GameManager.ConvertWorkspaceToTriplitt();
                            _totalScore += _triWorkspace.Score;
                            _bestChainScore += GameManager.GameCore.GameRounds[GameManager.GameCore.CurrentRound - 1].BestTriplitt.Score;

                            if (HintManager.HintsActive)
                            {
                                if (_totalScore == _bestChainScore)
                                {
                                    _totalScoreLabel.color = new Color(0, 1, 0, 1);
                                }
                                else
                                {
                                    _totalScoreLabel.color = new Color(1, 0, 0, 1);
                                }
                            }
                        }
                        else
                        {
                            // Otherwise, hints replace the total with a cyan projection: the whole
                            // best chain if the game is complete, or else the previous bests plus
                            // the current best. Example: bests of 10 and 12 plus a current best of
                            // 15 give 37.
                            if (HintManager.HintsActive)
                            {
                                if (GameManager.GameCore.IsComplete)
                                {
                                    _totalScore = GameManager.GameCore.BestChain.Score;
                                }
                                else
                                {
                                    _totalScore = _bestChainScore + GameManager.GameCore.GameRounds[GameManager.GameCore.CurrentRound - 1].BestTriplitt.Score;
                                }
                                _totalScoreLabel.color = new Color(0, 1, 1, 1);
                            }
                        }
                    }
                    else
                    {
                        // A round-N panel totals rounds 0 to N-1, so it shows a cumulative score
                        // up to its own round.
                        for (int i = 0; i < RoundNumber; i++)
                        {
                            if (IsBestTriplittPanel)
                            {
                                _totalScore += GameManager.GameCore.GameRounds[i].BestTriplitt.Score;
                                // On the best panel the total and the best chain are the same sum.
                                _bestChainScore = _totalScore;
                            }
                            else
                            {
                                _bestChainScore += GameManager.GameCore.GameRounds[i].BestTriplitt.Score;

                                if (GameManager.GameCore.GameRounds[i].SelectedTriplitt != null)
                                {
                                    _totalScore += GameManager.GameCore.GameRounds[i].SelectedTriplitt.Score;

                                    // The colour is reassigned on every pass, so the last round
                                    // processed decides it.
                                    if (!IsBestTriplittPanel && HintManager.HintsActive)
                                    {
                                        if (_totalScore == _bestChainScore)
                                        {
                                            _totalScoreLabel.color = new Color(0, 1, 0, 1);
                                        }
                                        else
                                        {
                                            _totalScoreLabel.color = new Color(1, 0, 0, 1);
                                        }
                                    }
                                }
                                else
                                {
                                    if (!IsBestTriplittPanel && HintManager.HintsActive)
                                    {
                                        _totalScore += GameManager.GameCore.GameRounds[i].BestTriplitt.Score;
                                        _totalScoreLabel.color = new Color(0, 1, 1, 1);
                                    }
                                }
                            }
                        }
                    }
                }

                _totalScoreLabel.text = _totalScore.ToString().Trim();
            }
        }
    }


    private string GetRatingDescription(int Category, int Rating)
    {
        string _ratingDesc = "";

        if (Category >= 0 && Category <= 2 && Rating >= 0 && Rating <= 3)
        {
            _ratingDesc = ((Triplitt.GroupCategory)(Rating - 1)).ToString();
        }
        else if (Category == 3)
        {
            if (Rating >= 0 && Rating < Triplitt.TriplittNames.Count)
            {
                _ratingDesc = Triplitt.TriplittNames[Rating];
            }
            else
            {
                _ratingDesc = "Ribbitt";
            }
        }
        else
        {
            _ratingDesc = "None";
        }

        return _ratingDesc;
    }

    /// <summary>
    /// Any drag counts as activity for the ad idle timer.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        AdManager.TriggerActivity();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        Vector3 _direction = (eventData.position - eventData.pressPosition).normalized;

        // In Quick mode a drag end is ignored completely, including the idle reset. The workspace
        // panel, round 0, resets idle time without changing `DragState`.
        if (GameManager.CurrentGameMode != SkibbittGame.GameMode.Quick)
        {
            if (RoundNumber > 0)
            {
                GameManager.DragState = _direction.x > 0 ? 0 : 1;
            }

            AdManager.TriggerActivity();
        }
    }
}
