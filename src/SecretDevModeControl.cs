using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using System.Collections.Generic;

/// <summary>
/// Hidden entry: a tap sequence on this label swaps the website text for a token input panel.
/// </summary>
public class SecretDevModeControl : MonoBehaviour, IPointerClickHandler
{
    private const float MaxClickDelay = 5f;
    private const float MinClickDelay = 1f;

    public static bool IsReadyToSetKey = false;

    public GameObject CompanyWebsiteTextbox, TokenInputPanel;
    public GameObject SkibbittAppTokenTextbox;

    private List<int> SecretClickCount;

    private int CurrentSecretClickIndex;
    private float LastClickTime;
    private bool InputOn;
    private bool TokenInputMode;

    // Start is called before the first frame update
    void Start()
    {
        TMP_InputField textObj = SkibbittAppTokenTextbox.GetComponent<TMP_InputField>();
        if (textObj != null)
        {
            textObj.text = PlayerPrefs.GetString(UserManager.SkibbitAppTokenKey, "");
        }
        ResetClickCounts();
    }

    // Update is called once per frame
    void Update()
    {
        // Abs keeps the gap positive even if the clock readings are out of order.
        float TimePassed = Mathf.Abs(Time.time - LastClickTime);
        
        // Check if too much time has passed since the last click
        if (TimePassed > MaxClickDelay)
        {
            if (!TokenInputMode)
            {
                ResetClickCounts();
            }
        }
        else
        {
            if (InputOn) // At least one click from player
            {
                // After a pause, move on to the next counter in the queue
                if (TimePassed > MinClickDelay) 
                {
                    // A pause of more than one second moves to the next counter, wrapping after
                    // the fifth.
                    CurrentSecretClickIndex = ++CurrentSecretClickIndex % SecretClickCount.Count;
                    InputOn = false;
                }
            }
        }
        TokenInputPanel.SetActive(TokenInputMode);
        CompanyWebsiteTextbox.SetActive(!TokenInputMode);

        if (IsReadyToSetKey)
        {
            SetToken();
        }
    }

    private void ResetClickCounts()
    {
        // The five counters must match IsSecretPassword; they also clear any pending
        // IsReadyToSetKey.
        SecretClickCount = new List<int> { 0, 0, 0, 0, 0 };
        CurrentSecretClickIndex = 0;
        LastClickTime = Time.time;
        InputOn = false;
        TokenInputMode = false;
        IsReadyToSetKey = false;
    }

    private bool IsSecretPassword()
    {
        return SecretClickCount[0] == 5
            && SecretClickCount[1] == 7
            && SecretClickCount[2] == 6
            && SecretClickCount[3] == 6
            && SecretClickCount[4] == 6;
    }

    // Tap in five click counters in turn; total clicks must be exactly 5-7-6-6-6.
    // A pause of more than one and up to five seconds moves on to the next click counter.
    // If the time expires, click count will reset
    public void OnPointerClick(PointerEventData _ptrData)
    {
        LastClickTime = Time.time;
        InputOn = true;
        ++SecretClickCount[CurrentSecretClickIndex];
        Debug.Log("Click Counts: " 
            + SecretClickCount[0] + "-" 
            + SecretClickCount[1] + "-" 
            + SecretClickCount[2] + "-" 
            + SecretClickCount[3] + "-" 
            + SecretClickCount[4]);

        // Opens only when a server token has been fetched. The counts are reset first, since the
        // reset would also close token mode.
        if (IsSecretPassword() && !string.IsNullOrEmpty(DBManager.SkibbittAppToken))
        {
            ResetClickCounts();
            TokenInputMode = true;
        }
    }

    /// <summary>
    /// Saves whatever text is in the box, even if empty, then closes token entry.
    /// </summary>
    public void SetToken()
    {
        TMP_InputField textObj = SkibbittAppTokenTextbox.GetComponent<TMP_InputField>();
        if (textObj != null)
        {
            UserManager.SavedSkibbittAppToken = textObj.text;
            PlayerPrefs.SetString(UserManager.SkibbitAppTokenKey, UserManager.SavedSkibbittAppToken);
            PlayerPrefs.Save();
            Debug.Log("Input token saved, matches DB=" + (UserManager.SavedSkibbittAppToken == DBManager.SkibbittAppToken));
        }
        TokenInputMode = false;
        IsReadyToSetKey = false;
    }
}
