/*
 * Each frame enables the hints button only when hints are off, the game is unfinished, no new game
 * is being generated, and hints remain or the user is a play tester. Once the game is initialized,
 * it shows the hints button during play and the social media button after completion.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorkspaceActionControl : MonoBehaviour
{
    public GameObject HintsButton;
    public GameObject SocialMediaButton;

    void Update()
    {
        Button _btn = HintsButton.GetComponent<Button>();
        if (_btn != null)
        {
            if (GameManager.IsInitialized)
            {
                _btn.interactable = 
                    (!HintManager.HintsActive &&
                    !GameManager.GameCore.IsComplete &&
                    !GameManager.IsGeneratingNewGame && 
                    (HintManager.GetTotalAvailableHints() > 0
                    || UserManager.IsPlayTester));
            }
            else
            {
                _btn.interactable = false;
            }
        }
         
        if (GameManager.IsInitialized)
        {
            HintsButton.SetActive(!GameManager.GameCore.IsComplete);
            SocialMediaButton.SetActive(GameManager.GameCore.IsComplete);
        }
    }
}
