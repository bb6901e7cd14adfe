/*
 * Labels a button with one random exclamation from a fixed list plus "!", and the static
 * Initialized flag keeps that word across re-enables until FreeHintControl.ClosePopup clears it
 * for the next popup.
 */
using UnityEngine;
using TMPro;

public class FreeHintOKButtonText : MonoBehaviour
{
    public static bool Initialized = false;

    void OnEnable()
    {
        if (!Initialized)
        {
            string[] words = {"Amazing", "Awesome", "Excellent", "Fabulous", "Fantastic", "Happy Day", "Outstanding", "Spectacular", "Sweet", "Woohoo"};

            TMP_Text tbText = GetComponent<TMP_Text>();
            if (tbText != null)
            {
                int randomIndex = Random.Range(0, words.Length);
                tbText.text = words[randomIndex].Trim() + "!";
                Initialized = true;
            }
        }
    }
}
