/*
 * Once at start, writes the application's company name into the attached TMP_Text label with each
 * space-separated word on its own line.
 */
using UnityEngine;
using TMPro;


public class CompanyNameControl : MonoBehaviour
{
    void Start()
    {
        var _label = GetComponent<TMP_Text>();
        if (_label != null)
        {
            string _result = "";
            string[] _parts = Application.companyName.Split(' ');
            for (int i = 0; i < _parts.Length; i ++)
            {
                // Example: "A B" becomes "A", CRLF, "B". Two spaces in a row produce an empty
                // line.
                if (i > 0) _result += "\r\n";
                _result += _parts[i];
            }

            _label.text = _result;
        }        
    }
}
