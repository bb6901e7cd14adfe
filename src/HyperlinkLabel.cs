using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

/// <summary>
/// On click, opens URL in the system handler. If URL is empty, the label's own text is used as the
/// address, and nothing opens when both are empty.
/// </summary>
public class HyperlinkLabel : MonoBehaviour, IPointerClickHandler
{
    public string URL;

    public void OnPointerClick(PointerEventData eventData)
    {
        string URLToUse = URL;
        if (string.IsNullOrEmpty(URLToUse))
        {
            TMP_Text textObj = GetComponent<TMP_Text>();
            if (textObj != null)
            {
                URLToUse = textObj.text;
            }
        }
        if (!string.IsNullOrEmpty(URLToUse))
        {
            Application.OpenURL(URLToUse);
        }
    }
}
