/*
 * Rewrites the attached TMP_Text label every frame with one of two fixed messages, chosen by
 * whether the user is flagged as a play tester.
 */
using UnityEngine;

using TMPro;

public class CreditsScreenLabel : MonoBehaviour
{
	private void Update()
	{
        var _label = GetComponent<TMP_Text>();
        if (_label != null)
        {
            if (UserManager.IsPlayTester)
            {
                _label.text = "You are marked as a play tester!";
            }
            else
            {
                _label.text = "Thank you for playing Skibbitt!";
            }
        }
    }
}
