// Stand-ins for the services the game reaches through the engine: web requests (handed on to
// HttpClient), the ads network (none here: it answers its listeners at once), the platform's
// sign-in (none here: the machine's user signs in) and the CaptureAndSave screenshot plug-in.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; } = "";
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        private readonly Task _request;
        internal UnityWebRequestAsyncOperation(Task request) { _request = request; }
        public override bool isDone => _request.IsCompleted;
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private readonly string _url;
        private volatile Result _result = Result.InProgress;

        private UnityWebRequest(string url) { _url = url; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri);

        public bool useHttpContinue { get; set; } = true;
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public bool isDone => _result != Result.InProgress;
        public Result result => _result;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // useHttpContinue is ignored here; the request runs on a pool thread with a ten-second
            // timeout, and any exception, a timeout included, ends as ConnectionError.
            Task request = Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage response = await Client.GetAsync(_url))
                    {
                        downloadHandler.text = await response.Content.ReadAsStringAsync();
                        _result = response.IsSuccessStatusCode ? Result.Success : Result.ProtocolError;
                    }
                }
                catch (Exception)
                {
                    _result = Result.ConnectionError;
                }
            });
            return new UnityWebRequestAsyncOperation(request);
        }

        public void Dispose() { }
    }
}

namespace UnityEngine.Advertisements
{
    public enum UnityAdsInitializationError { UNKNOWN, INTERNAL_ERROR, INVALID_ARGUMENT, AD_BLOCKER_DETECTED }
    public enum UnityAdsLoadError { UNKNOWN, INITIALIZE_FAILED, INTERNAL_ERROR, INVALID_ARGUMENT, NO_FILL, TIMEOUT }
    public enum UnityAdsShowError { UNKNOWN, NOT_INITIALIZED, NOT_READY, VIDEO_PLAYER_ERROR, INVALID_ARGUMENT, NO_CONNECTION, ALREADY_SHOWING, INTERNAL_ERROR }
    public enum UnityAdsShowCompletionState { SKIPPED, COMPLETED, UNKNOWN }

    public interface IUnityAdsInitializationListener
    {
        void OnInitializationComplete();
        void OnInitializationFailed(UnityAdsInitializationError error, string message);
    }

    public interface IUnityAdsLoadListener
    {
        void OnUnityAdsAdLoaded(string placementId);
        void OnUnityAdsFailedToLoad(string placementId, UnityAdsLoadError error, string message);
    }

    public interface IUnityAdsShowListener
    {
        void OnUnityAdsShowFailure(string placementId, UnityAdsShowError error, string message);
        void OnUnityAdsShowStart(string placementId);
        void OnUnityAdsShowClick(string placementId);
        void OnUnityAdsShowComplete(string placementId, UnityAdsShowCompletionState showCompletionState);
    }

    public static class Advertisement
    {
        public static void Initialize(string gameId, bool testMode, IUnityAdsInitializationListener initializationListener)
        {
            // gameId and testMode are ignored and success is reported at once, where Unity Ads
            // calls back only after initializing.
            initializationListener?.OnInitializationComplete();
        }

        public static void Load(string placementId, IUnityAdsLoadListener loadListener)
        {
            loadListener?.OnUnityAdsAdLoaded(placementId);
        }

        public static void Show(string placementId, IUnityAdsShowListener showListener)
        {
            // Start and a COMPLETED finish are reported at once in the caller's thread; Unity Ads
            // reports them only as the ad actually plays and ends, and it may report a skip.
            Console.WriteLine("Ad shown: " + placementId);
            showListener?.OnUnityAdsShowStart(placementId);
            showListener?.OnUnityAdsShowComplete(placementId, UnityAdsShowCompletionState.COMPLETED);
        }
    }
}

namespace UnityEngine
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
        string userName { get; }
    }

    public static class Social
    {
        private class MachineUser : ILocalUser
        {
            public bool authenticated { get; private set; }
            public string userName { get; private set; } = "";

            public void Authenticate(Action<bool> callback)
            {
                userName = Environment.UserName;
                authenticated = true;
                callback(true);
            }
        }

        public static ILocalUser localUser { get; } = new MachineUser();
    }
}

// Stand-in for the CaptureAndSave plug-in: a blank PNG is saved in the album's folder.
public class CaptureAndSave : UnityEngine.MonoBehaviour
{
    public string ALBUM_NAME = "Screenshots";

    public void CaptureAndSaveToAlbum()
    {
        string file = Path.Combine(UnityEngine.Application.dataPath, ALBUM_NAME, "Screenshot" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".png");
        UnityEngine.ScreenCapture.CaptureScreenshot(file, 1);
    }
}
