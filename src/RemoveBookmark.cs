/*
 * Lets a button remove the bookmark at its configured index; the button is disabled once the game
 * is complete, and the click handler rechecks completion.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RemoveBookmark : MonoBehaviour
{
    // Parameters
    public int BookmarkID;

    // Update is called once per frame
    public void Update()
    {
        Button btnRemove = GetComponent<Button>();
        if (btnRemove != null)
        {
            if (GameManager.IsInitialized)
            {
                btnRemove.interactable = (!GameManager.GameCore.IsComplete);
            }
        }
    }

    public void RemoveFromBookmarks()
    {
        if (!GameManager.GameCore.IsComplete)
        {
            GameManager.RemoveBookmark(BookmarkID);
        }
    }
}
