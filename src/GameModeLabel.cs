/*
 * Each frame, writes a readable name for GameManager.CurrentGameMode into the attached TMP text,
 * so the label follows mode changes without needing an event.
 */
using UnityEngine;
using TMPro;
using System;

public class GameModeLabel : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        TMP_Text textObj = GetComponent<TMP_Text>();
        if (textObj != null)
        {
            string NewText = "";
            switch (GameManager.CurrentGameMode)
            {
                case SkibbittGame.GameMode.Daily:
                    NewText = "Daily Puzzle";
                    break;
                case SkibbittGame.GameMode.SinglePlayer:
                    NewText = "Single-Player";
                    break;
                case SkibbittGame.GameMode.Tournament:
                    NewText = "Tournament";
                    break;
                default:
                    // Modes without their own case show the enum member's name, for example
                    // "Tutorial".
                    NewText = GameManager.CurrentGameMode.ToString();
                    break;
            }
            textObj.text = NewText;
        }
    }
}
