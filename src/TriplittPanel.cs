/*
 * Each frame, draws the sprites of the panel's Triplitt onto its tile objects and writes its
 * description, with a points figure, into the label.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

public class TriplittPanel : MonoBehaviour
{
    public List<GameObject> Tiles;
    public GameObject Label;

    private Triplitt Trip;

    // Start is called before the first frame update
    void Start()
    {
        Trip = new Triplitt(Ellitt.Dummy, Ellitt.Dummy, Ellitt.Dummy);
    }

    // Update is called once per frame
    void Update()
    {
        int Counter = 0;
        foreach (GameObject g in Tiles)
        {
            if (Counter < Trip.Ellitts.Count)
            {
                g.GetComponent<Image>().sprite = SkibbittTileManager.GetSkibbittTile(Trip.Ellitts[Counter]);
            }
            Counter++;
        }

        // The points are the score above TriplittScores[1]. That figure replaces the word Yibbitt
        // in the triplitt's text.
        int Points = Trip.Score - Triplitt.TriplittScores[1];
        string ScoreContent = Trip.ToString().Replace("Yibbitt", "(" + Points.ToString().Trim() + " Points)");

        TMP_Text LabelTMP = Label.GetComponent<TMP_Text>();
        LabelTMP.text = ScoreContent;
    }
}
