using UnityEngine;

/// <summary>
/// The player's account: sign-in through the platform's user service, the ad-free flag, and the
/// play tester token saved from the credits screen.
/// </summary>
public class UserManager : MonoBehaviour
{
    public const string SkibbitAppTokenKey = "SkibbitAppTokenKey";

    public static bool IsLoggingIn = false;
    public static bool IsLoggedIn = false;
    public static string UserName = "";
    public static bool IsAdFreeUser = false;
    public static string SavedSkibbittAppToken = "";

    /// <summary>
    /// A play tester has saved the token that the web service hands out today.
    /// </summary>
    public static bool IsPlayTester
    {
        get
        {
            return !string.IsNullOrEmpty(SavedSkibbittAppToken) && (SavedSkibbittAppToken == DBManager.SkibbittAppToken);
        }
    }

    public void Start()
    {
        IsLoggingIn = true;
        Social.localUser.Authenticate(OnAuthenticated);
    }

    private void OnAuthenticated(bool Success)
    {
        IsLoggedIn = Success;
        UserName = Success ? Social.localUser.userName : "";
        IsLoggingIn = false;
    }
}
