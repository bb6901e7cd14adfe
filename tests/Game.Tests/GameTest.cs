using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using SkibbittGame;
using UnityEngine;
using Xunit;

// The game keeps its state in statics, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a fresh install would: its own PlayerPrefs file, the web service down
/// (nothing listens on the port it is pointed at) and the game's statics at their first values.
/// </summary>
public abstract class GameTest : IDisposable
{
    // A stored Easy puzzle: its best chain, then its six dealt tiles.
    protected const string EasyPuzzle = "516343455516343162343162221516613343455162221";
    private readonly string _prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", _prefsFile);
        Environment.SetEnvironmentVariable("PUZZLE_SERVICE_URL", "http://127.0.0.1:9");
        GameManager.IsInitialized = false;
        GameManager.IsGeneratingNewGame = false;
        GameManager.IsSettingDifficulty = false;
        GameManager.DragState = 0;
        GameManager.CurrentGameMode = GameMode.SinglePlayer;
        GameManager.CurrentDifficulty = PuzzleDifficulty.Easy;
        HintManager.HintsActive = false;
        HintManager.FreeHintEarned = false;
        UserManager.IsLoggedIn = false;
        UserManager.IsAdFreeUser = false;
        UserManager.UserName = "";
        UserManager.SavedSkibbittAppToken = "";
        DBManager.SkibbittAppToken = "";
        DBManager.CanConnect = false;
        DBManager.DailyPuzzles = new List<PackagedPuzzle>();
        AdManager.TimeUntilNextAd = AdManager.StartOfGameAdGracePeriod;
        AdManager.TriggerNextAd = false;
        SocialMediaControl.IsPostingToSocialMedia = false;
        SocialMediaControl.IsCapturingScreenshot = false;
        SocialMediaControl.ScreenshotHasBeenCaptured = false;
    }

    public void Dispose()
    {
        File.Delete(_prefsFile);
    }

    // Starts a game on a puzzle as GameBoard does once generation ends.
    protected static void StartGame(GameMode Mode, PuzzleDifficulty Difficulty, string Puzzle)
    {
        GameManager.CurrentGameMode = Mode;
        GameManager.CurrentDifficulty = Difficulty;
        GameManager.GameCore = new SkibbittGame.SkibbittGame(Mode, Difficulty, new List<PackagedPuzzle> { new PackagedPuzzle((int)Difficulty, Puzzle) });
        GameManager.CreateEllittLookup();
        GameManager.IsInitialized = true;
    }

    // Picks a trio from the current round's tiles, as taps on them would.
    protected static void SelectTiles(Triplitt Trio)
    {
        int round = GameManager.GameCore.CurrentRound - 1;
        foreach (Ellitt el in Trio.Ellitts)
        {
            Assert.True(GameManager.SelectEllitt(GameManager.GameCore.GameRounds[round].AvailableTiles.Ellitts.First(e => e == el)));
        }
    }

    // Starts a component the way the engine would.
    protected static T Started<T>() where T : MonoBehaviour, new()
    {
        T component = new GameObject(typeof(T).Name).AddComponent<T>();
        Send(component, "Start");
        return component;
    }

    protected static void Send(MonoBehaviour Component, string Message)
    {
        Component.GetType().GetMethod(Message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(Component, null);
    }

    private static StringWriter _output = new StringWriter();
    private static int _mark;

    // Runs the console host on commands, each read when the host reaches it, and returns what it
    // printed.
    protected static string Play(IEnumerable<string> Commands)
    {
        _output = new StringWriter();
        _mark = 0;
        TextWriter console = Console.Out;
        Console.SetOut(_output);
        try
        {
            Host.Run(Commands);
        }
        finally
        {
            Console.SetOut(console);
        }
        return _output.ToString();
    }

    // What the host has printed since the last call, for scripts that look at the screen midway.
    protected static string Printed()
    {
        string all = _output.ToString();
        string since = all.Substring(_mark);
        _mark = all.Length;
        return since;
    }

    // Runs each step's commands, then keeps what they printed.
    protected static IEnumerable<string> Steps(List<string> Printouts, params IEnumerable<string>[] Steps)
    {
        foreach (IEnumerable<string> step in Steps)
        {
            Printed();
            foreach (string command in step) yield return command;
            Printouts.Add(Printed());
        }
    }

    protected static readonly string[] ToMenu = { "wait 6", "click SkipTutorial" };

    protected static IEnumerable<string> ToBoard(string Mode, string Difficulty)
    {
        return ToMenu.Concat(new[] { "click " + Mode, "click " + Difficulty, "wait 1" });
    }

    // Taps the best chain's tiles round by round and accepts each trio.
    protected static IEnumerable<string> WinGame()
    {
        for (int round = 0; round < 3; round++)
        {
            foreach (Ellitt el in GameManager.GameCore.BestChain.Triplitts[round].Ellitts)
            {
                int position = GameManager.GameCore.GameRounds[round].AvailableTiles.Ellitts.FindIndex(e => e == el);
                yield return "tap " + GameManager.GenerateTileID(round + 1, 0, position);
            }
            yield return "click Accept";
        }
        yield return "wait 0.1";
    }

    // The stand-in web service on a free port of this machine, with the game pointed at it.
    protected static PuzzleService StartService()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Environment.SetEnvironmentVariable("PUZZLE_SERVICE_URL", "http://127.0.0.1:" + port);
        return new PuzzleService(port, Path.Combine(AppContext.BaseDirectory, "data.txt"));
    }
}
