using TMPro;
using UnityEngine;

public class WelcomeMessage : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        TMP_Text t = GetComponent<TMP_Text>();

        if (t != null)
        {
            // Rebuilt every frame so a later change of user name shows up.
            t.text = "Welcome, " + UserManager.UserName + "!";
        }
    }
}
