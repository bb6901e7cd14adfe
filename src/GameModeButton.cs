/*
 * Each frame, enables or greys out a mode button according to its inspector-set mode number.
 * Tournament needs DBManager.CanConnect, Daily also needs UserManager.IsLoggedIn, and any other
 * mode is always enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GameModeButton : MonoBehaviour
{
    /// <summary>
    /// Cast to SkibbittGame.GameMode on every frame, so it must match that enum's numbering.
    /// </summary>
    public int GameMode;

    // Update is called once per frame
    void Update()
    {
        Button button = GetComponent<Button>();
        TMP_Text buttonText = GetComponentInChildren<TMP_Text>();
        // Does nothing when the object has no Button or has no TMP_Text in its children.
        if (button != null && buttonText != null)
        {
            bool IsEnabled = true;
            switch ((SkibbittGame.GameMode)GameMode)
            {
                case SkibbittGame.GameMode.Tournament:
                    IsEnabled = DBManager.CanConnect;
                    break;
                case SkibbittGame.GameMode.Daily:
                    IsEnabled = DBManager.CanConnect && UserManager.IsLoggedIn;
                    break;
                default:
                    IsEnabled = true;
                    break;

            }

            button.interactable = IsEnabled;
            buttonText.color = IsEnabled ? Color.white : Color.grey;
        }
    }
}
