/*
 * Each frame, rewrites the attached text with HintManager's current total, for example "Available
 * Hints: 3".
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class HintStatusControl : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        TMP_Text textObj = GetComponent<TMP_Text>();
        if (textObj != null)
        {
            textObj.text = "Available Hints: " + HintManager.GetTotalAvailableHints().ToString().Trim();
        }
    }
}
