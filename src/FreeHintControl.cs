using UnityEngine;
using TMPro;

/// <summary>
/// Popup shown by GameBoard while HintManager.FreeHintEarned is set; clearing that flag is what
/// hides it.
/// </summary>
public class FreeHintControl : MonoBehaviour
{
    public GameObject MessageTextbox;

    void Start()
    {
        // Set the message with the number of solve credits needed for a free hint
        if (MessageTextbox != null)
        {
            TMP_Text tbMessage = MessageTextbox.GetComponent<TMP_Text>();
            if (tbMessage != null)
            {
                tbMessage.text = "You have earned a free hint for\r\naccumulating " + HintManager.EarnFreeHintAtSolves.ToString().Trim() + " puzzle solve credits!";
            }
        }
    }

    public void ClosePopup()
    {
        HintManager.FreeHintEarned = false;
        // Reset so the next popup picks a fresh random button word.
        FreeHintOKButtonText.Initialized = false;
    }
}
