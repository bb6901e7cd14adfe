/*
 * Each frame sets the attached TMP_Text label to say ads are ON or OFF; ad-free users and play
 * testers both see OFF.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using TMPro;

public class AdStatusControl : MonoBehaviour
{
    void Update()
    {
        var _label = GetComponent<TMP_Text>();

        if (_label != null)
        {
            string _status = UserManager.IsAdFreeUser || UserManager.IsPlayTester ? "OFF" : "ON";
            _label.text = "Ads are currently " + _status;
        }
    }
}
