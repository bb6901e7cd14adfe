using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Shows DBManager's message of the day as a marquee. A window as wide as Padding moves one
/// character every 0.2 seconds across the message padded with spaces on both sides. The colour and
/// the style (set from urgency) are copied from DBManager every frame.
/// </summary>
public class MOTDScroller : MonoBehaviour
{
    private const float ScrollPace = 0.20f;
    private const string Padding = "                                        ";
    private float LastScroll = 0;
    private int CurrentPosition = 0;

    private string ScrollText = "";

    // Start is called before the first frame update
    void Awake()
    {
        LastScroll = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        // Rebuilt each frame, so a message that arrives later from DBManager appears without a
        // restart.
        ScrollText = Padding + DBManager.SkibbittMOTD + Padding;

        if (Mathf.Abs(Time.time - LastScroll) >= ScrollPace)
        {
            LastScroll = Time.time;
            CurrentPosition++;
            // The window start runs from 0 to Padding length plus message length minus 1. For a
            // 10-character message, the last position shows only the final character at the left
            // edge, and the next step returns to the blank start.
            if (CurrentPosition >= (ScrollText.Length - Padding.Length))
            {
                CurrentPosition = 0;
            }
        }

        TMP_Text textObj = GetComponent<TMP_Text>();
        if (textObj != null)
        {
            textObj.text = ScrollText.Substring(CurrentPosition, Padding.Length);
            textObj.color = DBManager.SkibbittMOTDColor;
            // Urgency 1 is italic, urgency 2 is bold italic, and any other value is normal.
            switch (DBManager.SkibbittMOTDUrgency)
            {
                case 1:
                    textObj.fontStyle = FontStyles.Italic;
                    break;
                case 2:
                    textObj.fontStyle = FontStyles.Bold | FontStyles.Italic;
                    break;
                default:
                    textObj.fontStyle = FontStyles.Normal;
                    break;
            }
        }
    }
}
