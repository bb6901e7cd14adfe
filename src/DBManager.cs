/*
 * Fetches an app token, a message of the day and the day's puzzles from a remote web service over
 * HTTP GET, and keeps the results in public static fields that UI scripts read every frame. Every
 * request URL is built by AssembleURL (host, script folder, script name) and then AssembleRequest,
 * which appends the query string. Start launches three coroutines that run side by side without
 * waiting on each other. CanConnect is written by both the token query and the daily puzzle query,
 * so the last of them to write it decides its value. GetRandomPuzzle waits in place for its
 * answer, while GetDailyPuzzle only reads the list that QueryDailyPuzzles already filled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System.Linq;
using System.Data;

public class DBManager : MonoBehaviour
{
    // Properties
    private const string AppName = "Skibbitt";

    /// <summary>
    /// Read on every use, so the PUZZLE_SERVICE_URL environment variable overrides the built-in
    /// host for each new request; when the variable is unset the default host is used.
    /// </summary>
    private static string WebsiteName { get { return System.Environment.GetEnvironmentVariable("PUZZLE_SERVICE_URL") ?? "https://www.puzzlehost.example"; } }
    private const string PHPScriptPathGeneral = "/cgi-bin/";
    private const string PHPScriptPathSkibbitt = "/cgi-bin/Skibbitt/";

    private const string PublicDBServer = "www.puzzlehost.example";
    private const string PublicDBName = "gamedb_apps";
    private const string PublicDBUserName = "gamedb_public";
    private const string PublicDBPassword = "<DB_PASSWORD>";

    /// <summary>
    /// Filled once by the static constructor and appended only when a caller passes
    /// IncludeDBLoginParameters as true; every request shown here passes false.
    /// </summary>
    private static Dictionary<string, string> DBLoginParameters;
    /// <summary>
    /// Holds the latest result of GetRandomPuzzle and is reset to an empty puzzle at the start of
    /// each call.
    /// </summary>
    private static PackagedPuzzle RandomPuzzle;

    public static string SkibbittAppToken = "";
    public static string SkibbittMOTD = "Have a great day!";
    public static Color SkibbittMOTDColor;
    public static int SkibbittMOTDUrgency = 0;
    public static bool CanConnect = false;

    public static List<PackagedPuzzle> DailyPuzzles = new List<PackagedPuzzle>();
    /// <summary>
    /// Overwritten with the current local time each time QueryDailyPuzzles runs; its date part is
    /// what the server is asked for.
    /// </summary>
    public static System.DateTime DailyPuzzleDate = System.DateTime.Now;

    // Methods
    static DBManager()
    {
        DBLoginParameters = new Dictionary<string, string>();
        DBLoginParameters.Add("serverName", PublicDBServer);
        DBLoginParameters.Add("dbName", PublicDBName);
        DBLoginParameters.Add("userName", PublicDBUserName);
        DBLoginParameters.Add("password", PublicDBPassword);
    }

    private static string AssembleURL(string SubPath, string PHPScriptName)
    {
        return WebsiteName + SubPath + PHPScriptName;
    }

    /// <summary>
    /// Joins parameters as key=value pairs in the dictionary's enumeration order, with "?" before
    /// the first and "&amp;" before each later one. Keys and values are trimmed and appended as
    /// they are. For example, a base URL ending in GetAppToken.php with appName=Skibbitt and
    /// randomizer=42 becomes "...GetAppToken.php?appName=Skibbitt&amp;randomizer=42".
    /// </summary>
    private static string AssembleRequest(string PHPScriptURL, Dictionary<string,string> Parameters, bool IncludeDBLoginParameters)
    {
        string FullUrl = PHPScriptURL.Trim();
        string Delimiter = "?";

        // Apply login parameters at the beginning of the URL if they're to be included
        if (IncludeDBLoginParameters)
        {
            foreach (var LoginParam in DBLoginParameters)
            {
                FullUrl += Delimiter + LoginParam.Key.Trim() + "=" + LoginParam.Value.Trim();
                Delimiter = "&";
            }
        }

        // Apply parameters requested by user
        foreach (var Param in Parameters)
        {
            FullUrl += Delimiter + Param.Key.Trim() + "=" + Param.Value.Trim();
            Delimiter = "&";
        }

        return FullUrl;
    }

    public void Start()
    {
        StartCoroutine(this.QueryAppToken());
        StartCoroutine(this.QueryAppMOTD());
        StartCoroutine(this.QueryDailyPuzzles());
        // The saved token defaults to an empty string when nothing has been stored under the key
        // yet.
        UserManager.SavedSkibbittAppToken = PlayerPrefs.GetString(UserManager.SkibbitAppTokenKey, "");
    }

    /// <summary>
    /// Expects a body of the form "name=token", where the name must match AppName ignoring case.
    /// For example, "skibbitt=abc" sets the token to "abc" and CanConnect to true. A failed request
    /// clears the token and sets CanConnect to false. A successful reply with any other shape,
    /// including a token that contains "=", leaves both values unchanged.
    /// </summary>
    private IEnumerator QueryAppToken()
    {
        string BaseURL = AssembleURL(
            PHPScriptPathGeneral,
            "GetAppToken.php");
        Dictionary<string, string> URLParameters = new Dictionary<string, string>();
        URLParameters.Add("appName", AppName);
        System.Random Rand = new System.Random();
        // Rand.Next(99999) yields 0 to 99998, so the query string changes from call to call.
        URLParameters.Add("randomizer", Rand.Next(99999).ToString().Trim());
        string FullURL = AssembleRequest(BaseURL, URLParameters, false);


        using (UnityWebRequest www = UnityWebRequest.Get(FullURL))
        {
            www.useHttpContinue = false;
            yield return www.SendWebRequest();
            if (www.result != UnityWebRequest.Result.Success)
            {
                CanConnect = false;
                SkibbittAppToken = "";
            }
            else
            {
                var ReturnFields = www.downloadHandler.text.Split('=');

                if (ReturnFields.Length == 2)
                {
                    if (ReturnFields[0].ToLower() == AppName.ToLower())
                    {
                        SkibbittAppToken = ReturnFields[1].Trim();
                        CanConnect = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Expects five tab-separated fields in this order: urgency, red, green, blue, message. A
    /// failed request restores the default text, urgency 0 and white. A successful reply with any
    /// other field count keeps the previous values. For example, "1\t255\t128\t0\tHello" gives
    /// urgency 1, colour (1, 0.502, 0) and the text "Hello".
    /// </summary>
    private IEnumerator QueryAppMOTD()
    {
        string BaseURL = AssembleURL(
            PHPScriptPathGeneral,
            "GetAppMOTD.php");
        Dictionary<string, string> URLParameters = new Dictionary<string, string>();
        URLParameters.Add("appName", AppName);
        System.Random Rand = new System.Random();
        URLParameters.Add("randomizer", Rand.Next(99999).ToString().Trim());
        string FullURL = AssembleRequest(BaseURL, URLParameters, false);


        using (UnityWebRequest www = UnityWebRequest.Get(FullURL))
        {
            www.useHttpContinue = false;
            yield return www.SendWebRequest();
            if (www.result != UnityWebRequest.Result.Success)
            {
                SkibbittMOTD = "Have a great day!";
                SkibbittMOTDUrgency = 0;
                SkibbittMOTDColor = new Color(1, 1, 1, 1);
            }
            else
            {
                var ReturnFields = www.downloadHandler.text.Trim().Split('\t');

                if (ReturnFields.Length == 5)
                {
                    SkibbittMOTD = ReturnFields[4];

                    string Urgency = ReturnFields[0];
                    // This is a substring test against "012", so "0", "1" and "2" pass and a value
                    // such as "3" falls back to urgency 0.
                    if ("012".Contains(Urgency))
                    {
                        SkibbittMOTDUrgency = int.Parse(Urgency);
                    }
                    else
                    {
                        SkibbittMOTDUrgency = 0;
                    }

                    float r = 1;
                    float g = 1;
                    float b = 1;

                    string sR = ReturnFields[1];
                    string sG = ReturnFields[2];
                    string sB = ReturnFields[3];

                    // A channel that does not parse as an integer keeps its default of 1, so a
                    // fully unreadable colour shows as white.
                    int ChannelValue;
                    if (int.TryParse(sR, out ChannelValue))
                    {
                        r = ChannelValue / 255.0f;
                    }
                    if (int.TryParse(sG, out ChannelValue))
                    {
                        g = ChannelValue / 255.0f;
                    }
                    if (int.TryParse(sB, out ChannelValue))
                    {
                        b = ChannelValue / 255.0f;
                    }

                    // Clamps each channel to the 0 to 1 range. For example, 300 gives 1.176 and
                    // becomes 1, and -5 becomes 0.
                    if (r < 0) { r = 0; }
                    if (r > 1) { r = 1; }
                    if (g < 0) { g = 0; }
                    if (g > 1) { g = 1; }
                    if (b < 0) { b = 0; }
                    if (b > 1) { b = 1; }

                    SkibbittMOTDColor = new Color(r, g, b, 1);
                }
            }
        }
    }

    /// <summary>
    /// The list is emptied before the request, so a failed or malformed reply leaves no daily
    /// puzzles. The reply must hold exactly three records separated by '|', and each record must
    /// have four comma-separated tokens: an unread first token, the difficulty, the puzzle text and
    /// an optional ID. For example, "a,0,ABC,17|a,1,DEF,18|a,2,GHI,19" yields three puzzles, as
    /// long as PackagedPuzzle accepts each one as valid.
    /// </summary>
    public IEnumerator QueryDailyPuzzles()
    {
        string BaseURL = AssembleURL(
            PHPScriptPathSkibbitt,
            "GetDailyPuzzles.php");
        Dictionary<string, string> URLParameters = new Dictionary<string, string>();
        DailyPuzzleDate = System.DateTime.Now;
        URLParameters.Add("puzzleDate", DailyPuzzleDate.ToString("yyyy-MM-dd"));
        System.Random Rand = new System.Random();
        URLParameters.Add("randomizer", Rand.Next(99999).ToString().Trim());
        string FullURL = AssembleRequest(BaseURL, URLParameters, false);
        bool IsSuccess = false;
        DailyPuzzles = new List<PackagedPuzzle>(); // Reset list to start

        using (UnityWebRequest www = UnityWebRequest.Get(FullURL))
        {
            www.useHttpContinue = false;
            yield return www.SendWebRequest();
            if (www.result == UnityWebRequest.Result.Success)
            {
                string[] PuzzleRawData = www.downloadHandler.text.Split('|'); // Split by puzzle
                if (PuzzleRawData.Length == 3)
                {
                    foreach (string RawData in PuzzleRawData)
                    {
                        string[] Tokens = RawData.Split(','); // Split by data for individual puzzle
                        if (Tokens.Length == 4)
                        {
                            int Difficulty;
                            if (int.TryParse(Tokens[1], out Difficulty))
                            {
                                PackagedPuzzle NewPuzzle = new PackagedPuzzle(Difficulty, Tokens[2].Trim());
                                if (NewPuzzle.IsValidPuzzle)
                                {
                                    int ID; // Extract ID but optional
                                    // An ID that does not parse leaves whatever PuzzleID the
                                    // PackagedPuzzle constructor set.
                                    if (int.TryParse(Tokens[3], out ID))
                                    {
                                        NewPuzzle.PuzzleID = ID;
                                    }
                                    DailyPuzzles.Add(NewPuzzle);
                                }
                                // Set as soon as any record's difficulty parses, even when the
                                // puzzle fails IsValidPuzzle and is not added.
                                IsSuccess = true;
                            }
                        }
                    }
                }
            }
        }
        // False after a failed request, a record count other than three, or a reply in which no
        // record had a parsable difficulty.
        CanConnect = IsSuccess;
    }

    /// <summary>
    /// Does not yield. It polls the request in a loop and returns a PackagedPuzzle built from a
    /// reply of three comma-separated fields: an unread first field, the puzzle text and the ID.
    /// The difficulty comes from the argument, not from the reply. On failure, timeout or a
    /// different field count, it returns the empty puzzle created at the start.
    /// </summary>
    public static PackagedPuzzle GetRandomPuzzle(SkibbittGame.PuzzleDifficulty Difficulty)
    {
        float RequestStartTime = Time.realtimeSinceStartup;
        string BaseURL = AssembleURL(
    PHPScriptPathSkibbitt,
    "GetRandomPuzzle.php");
        Dictionary<string, string> URLParameters = new Dictionary<string, string>();
        URLParameters.Add("difficulty", ((int)Difficulty).ToString().Trim());
        System.Random Rand = new System.Random();
        URLParameters.Add("randomizer", Rand.Next(99999).ToString().Trim());
        string FullURL = AssembleRequest(BaseURL, URLParameters, false);
        RandomPuzzle = new PackagedPuzzle(); // Reset puzzle to empty

        UnityWebRequest www = UnityWebRequest.Get(FullURL);
        www.useHttpContinue = false;
        www.SendWebRequest();
        // The loop exits when the request is done, reports a protocol or connection error, or when
        // 10 seconds of real time have passed since the call began.
        while (!www.isDone
            && www.result != UnityWebRequest.Result.ProtocolError
            && www.result != UnityWebRequest.Result.ConnectionError
            && System.Math.Abs(Time.realtimeSinceStartup - RequestStartTime) < 10)
        {
        }

        // After a timeout the request has not reached Success, so the empty puzzle is returned.
        if (www.result == UnityWebRequest.Result.Success)
        {
            string[] PuzzleData = www.downloadHandler.text.Split(','); // Split the names
            if (PuzzleData.Length == 3)
            {
                PackagedPuzzle NewPuzzle = new PackagedPuzzle((int)Difficulty, PuzzleData[1].Trim());
                int PuzzleID = 0;
                if (int.TryParse(PuzzleData[2], out PuzzleID))
                {
                    NewPuzzle.PuzzleID = PuzzleID;
                }
                RandomPuzzle = NewPuzzle;
            }
        }
        // Disposed by hand because this request is not wrapped in a using block.
        www.Dispose();
        return RandomPuzzle;
    }

    /// <summary>
    /// Returns the downloaded puzzle for the given difficulty only when exactly one puzzle matches
    /// it. No match, or two or more matches, gives an empty PackagedPuzzle. The list is not fetched
    /// again here, so it still reflects whichever date QueryDailyPuzzles last requested.
    /// </summary>
    public static PackagedPuzzle GetDailyPuzzle(int Difficulty)
    {
        DateTime Now = DateTime.Now;
        string Today = Now.ToString("yyyy-MM-dd");

        PackagedPuzzle CurrentPuzzle = new PackagedPuzzle();
        int NumPuzzles = DailyPuzzles.Where(p => p.Difficulty == Difficulty).Count();
        
        if (NumPuzzles == 1) // Exactly one puzzle for this difficulty
        {
            // When the day has changed since DailyPuzzleManager last stored its date string, its
            // per-puzzle statuses are reset before the puzzle is returned.
            if (Today != DailyPuzzleManager.PuzzleDateString)
            {
                DailyPuzzleManager.ResetPuzzleStatuses(Now);
            }
            CurrentPuzzle = DailyPuzzles.Where(p => p.Difficulty == Difficulty).FirstOrDefault();
        }

        return CurrentPuzzle;
    }
}
