using TMPro;
using UnityEngine;

public class VersionControl : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        TMP_Text t = GetComponent<TMP_Text>();

        if (t != null)
        {
            // Application.version comes from the player build settings.
            t.text = "Version " + Application.version;
        }
    }
}
