/*
 * Loads the credits scene, by its build index from `Globals.SceneIndex`, when the attached UI
 * element is clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class CreditsDisplay : MonoBehaviour, IPointerClickHandler
{

    public void OnPointerClick(PointerEventData _ptrData)
    {
        SceneManager.LoadScene((int)Globals.SceneIndex.CREDITS);
    }
}
