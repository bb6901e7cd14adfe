/*
 * Runs a share popup. `InitSocialMediaPost` captures a screenshot at most once and opens the
 * popup, and `PostToSocialMedia` opens the chosen site's home page and closes it. The capture goes
 * through a `CaptureAndSave` component when one is present, or through `ScreenCapture` otherwise.
 * Completion is not detected; a fixed two-second wait on a worker thread then sets the shared
 * static flags that other UI reads.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;


public class SocialMediaControl : MonoBehaviour
{
    public GameObject CaptureAndSaveControl;

    public enum SocialMediaSites
    {
        /// <summary>
        /// Numbering starts at 1, so buttons pass 1 to 3. Any other value, including 0, opens
        /// nothing.
        /// </summary>
        Facebook = 1,
        Twitter,
        Instagram
    }

    private const string ScreenshotNameStub = "SkibbittScreenshot";
    private string LastScreenshotName = "";

    public static bool IsPostingToSocialMedia = false;
    public static bool ScreenshotHasBeenCaptured = false;
    public static bool IsCapturingScreenshot = false;

    public void Update()
    {
        
    }

    public void InitSocialMediaPost()
    {
        // `ScreenshotHasBeenCaptured` is never cleared in this class, so only the first post of a
        // session captures a screenshot.
        if (!ScreenshotHasBeenCaptured)
        {
            IsCapturingScreenshot = true;
            SaveScreenshot();
        }
        IsPostingToSocialMedia = true;
    }

    public async void SaveScreenshot()
    {
        // The timestamp has one-second resolution, so two captures in the same second on the
        // `ScreenCapture` path get the same file name.
        string _saveName = ScreenshotNameStub + DateTime.Now.ToString("yyyyMMddHHmmss") + ".png";
        string _screenshotPath = "";
        int _zoomFactor = 1;
        CaptureAndSave _saver = CaptureAndSaveControl.GetComponent<CaptureAndSave>();

        if (_saver == null)
        {
            // Fallback path: `ScreenCapture` writes the PNG under `Application.dataPath` at the
            // end of the frame, at native resolution (zoom factor 1).
            _screenshotPath = EndWithSlash(Application.dataPath);
            _saveName = _screenshotPath + _saveName;
            LastScreenshotName = _saveName;
            ScreenCapture.CaptureScreenshot(_saveName, _zoomFactor);
        }
        else
        {
            // On this path `LastScreenshotName` holds the album name rather than a file path.
            LastScreenshotName = _saver.ALBUM_NAME;
            _saver.CaptureAndSaveToAlbum();
        }
        // `Task.Run` keeps the two-second sleep off the main thread. Because the method is `async
        // void`, callers continue at once.
        await Task.Run(() => WaitForScreenshot(_saveName));
    }

    /// <summary>
    /// Appends a separator of the kind the path already uses. Example: "C:\g" becomes "C:\g\" and
    /// "/d" becomes "/d/". Empty or whitespace-only input is returned unchanged.
    /// </summary>
    private string EndWithSlash(string Filepath)
    {
        string _result = Filepath;
        if (!string.IsNullOrWhiteSpace(_result))
        {
            if (_result.Contains("\\"))
            {
                _result += "\\";
            }
            else
            {
                _result += "/";
            }
        }
        return _result;
    }

    private void WaitForScreenshot(string Filename)
    {
        System.Threading.Thread.Sleep(2000);
        ScreenshotHasBeenCaptured = true;
        IsCapturingScreenshot = false;
    }

    public void ClosePopup()
    {
        IsPostingToSocialMedia = false;
    }

    public void PostToSocialMedia(int MediaSiteIndex)
    {
        string _url = "";
        switch (MediaSiteIndex)
        {
            case (int)SocialMediaSites.Facebook:
                _url = "http://www.facebook.com";
                break;
            case (int)SocialMediaSites.Twitter:
                _url = "http://www.twitter.com";
                break;
            case (int)SocialMediaSites.Instagram:
                _url = "http://www.instagram.com";
                break;
            default:
                _url = "";
                break;
        }

        // An unknown index opens nothing, but the popup still closes.
        if (!string.IsNullOrWhiteSpace(_url))
        {
            Application.OpenURL(_url);
        }
        
        ClosePopup();
    }

}
