using UnityEngine;

/// <summary>
/// Each frame, makes exactly one panel active. The tutorial prompt shows until the tutorial has
/// been viewed; after that, the login panel shows while logging in, otherwise the difficulty panel
/// while a difficulty is being chosen, otherwise the main menu.
/// </summary>
public class MenuControl : MonoBehaviour
{
    public GameObject MainMenuPanel, DifficultyPanel, LoginPanel, ViewTutorialPanel;

    // Update is called once per frame
    void Update()
    {
        MainMenuPanel.SetActive(!GameManager.IsSettingDifficulty 
            && !UserManager.IsLoggingIn 
            && TutorialFirstTimeCheck.TutorialViewed);
        DifficultyPanel.SetActive(GameManager.IsSettingDifficulty 
            && !UserManager.IsLoggingIn 
            && TutorialFirstTimeCheck.TutorialViewed);
        LoginPanel.SetActive(UserManager.IsLoggingIn 
            && TutorialFirstTimeCheck.TutorialViewed);
        ViewTutorialPanel.SetActive(!TutorialFirstTimeCheck.TutorialViewed);
    }
}
