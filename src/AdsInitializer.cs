using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Starts the ads service when the menu loads; AdManager loads and shows ads only once the
/// service has reported that it is ready.
/// </summary>
public class AdsInitializer : MonoBehaviour, IUnityAdsInitializationListener
{
    [SerializeField] private string _gameId = "";
    [SerializeField] private bool _testMode = true;

    void Awake()
    {
        if (!AdManager.IsInitialized)
        {
            Advertisement.Initialize(_gameId, _testMode, this);
        }
    }

    public void OnInitializationComplete()
    {
        AdManager.IsInitialized = true;
    }

    public void OnInitializationFailed(UnityAdsInitializationError error, string message)
    {
        Debug.Log("Ads initialization failed: " + error.ToString() + " - " + message);
        AdManager.IsInitialized = false;
    }
}
