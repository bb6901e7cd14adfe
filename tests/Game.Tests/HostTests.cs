/*
 * Drives the console host through whole sessions (splash, menu, board, tutorial, credits, sharing
 * and ads) and checks the text it prints. Each test hands Play a lazily built command list from
 * Steps, which splits the output so that screens[i] holds only what step i printed. The asserts
 * then look for named objects with their on/off state, labels, images and colours in those
 * printouts. A second Play in one test restarts the host on the same PlayerPrefs file, which is
 * how keeping state across runs is checked. Scores and trios are read from GameManager after the
 * run, so they match the puzzle the host dealt.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The game played from its start through the console host, as a player types commands.
/// </summary>
public class HostTests : GameTest
{
    [Fact]
    public void SplashFadesIntoTheMenu()
    {
        List<string> screens = new List<string>();
        // Six seconds of game time is also what ToMenu waits to get past the splash.
        Play(Steps(screens, new[] { "show" }, new[] { "wait 6", "show" }));

        Assert.Contains("FadePanel image", screens[0]);
        Assert.DoesNotContain("MenuControl", screens[0]);
        Assert.Contains("MenuControl", screens[1]);
        Assert.DoesNotContain("FadePanel", screens[1]);
    }

    [Fact]
    public void FirstVisitOffersTheTutorialOnce()
    {
        List<string> screens = new List<string>();
        // The second Play restarts the host on the same PlayerPrefs file, so screens[2] shows
        // whether the first run recorded that the tutorial offer had been answered.
        Play(Steps(screens, new[] { "wait 6", "show" }, new[] { "click ViewTutorial", "wait 0.5", "show" }));
        Play(Steps(screens, new[] { "wait 6", "show" }));

        Assert.Contains("ViewTutorial [on]", screens[0]);
        Assert.DoesNotContain("MainMenuPanel", screens[0]);
        Assert.Contains("TutorialManager", screens[1]);
        Assert.Contains("MainMenuPanel", screens[2]);
        Assert.DoesNotContain("ViewTutorialPanel", screens[2]);
    }

    [Fact]
    public void ModeThenDifficultyOpensTheBoard()
    {
        List<string> screens = new List<string>();
        // Four steps give four screens: the menu, the difficulty choice after a mode, the menu
        // again after Cancel, and round 1 of a Standard board after one second.
        Play(Steps(screens, ToMenu.Append("show"), new[] { "click SinglePlayer", "show" }, new[] { "click Cancel", "show" },
            new[] { "click SinglePlayer", "click Standard", "wait 1", "show" }));

        Assert.Contains("SinglePlayer [on]", screens[0]);
        // Daily and Tournament need the web service, which is down.
        Assert.Contains("Daily [off]", screens[0]);
        Assert.Contains("GameModeLabel text \"Single-Player\"", screens[1]);
        Assert.Contains("Standard [on]", screens[1]);
        Assert.DoesNotContain("SinglePlayer [on]", screens[1]);
        Assert.Contains("SinglePlayer [on]", screens[2]);
        // Printed text shows newlines escaped, so the \\n in these expected strings matches a
        // backslash followed by n.
        Assert.Contains("ScreenTitleText text \"Skibbitt Standard Single-Player Puzzle\\nRound 1\"", screens[3]);
        Assert.Matches("tile_1_0_4 text \"\\w+", screens[3]);
        Assert.Contains("tile_1_0_5 text \"\"", screens[3]);
    }

    [Fact]
    public void TappingTheBestChainWinsTheGame()
    {
        List<string> screens = new List<string>();
        // WinGame is enumerated only as the host reaches its commands, so it reads GameCore after
        // the board step has dealt the puzzle; each round's three taps end with Accept.
        Play(Steps(screens, ToBoard("SinglePlayer", "Easy"), WinGame().Append("show")));

        Assert.Contains("Skibbitt Easy Single-Player Puzzle\\nYou Win!\"", screens[1]);
        for (int round = 1; round <= 3; round++)
        {
            // The expected text follows Color.ToString as defined here, with two decimals per
            // channel, so each won round panel must have colour (0, 0.5, 0, 0.75).
            Assert.Contains("Round" + round + " image none RGBA(0.00, 0.50, 0.00, 0.75)", screens[1]);
        }
        Assert.Contains("FireworksPanel", screens[1]);
        // Read after Play returns, so the total is checked as best over best for the chain the
        // host actually dealt.
        int best = GameManager.GameCore.BestChain.Score;
        Assert.Contains("TotalScore text \"" + best + " / " + best + "\"", screens[1]);
    }

    [Fact]
    public void HintsButtonSpendsAHintAndShowsTheBestTrios()
    {
        List<string> screens = new List<string>();
        // The label on a fresh install shows five hints; one press must leave four in PlayerPrefs.
        Play(Steps(screens, ToBoard("SinglePlayer", "Easy").Append("show"), new[] { "click Hints", "show" }));

        Assert.Contains("Hints [on]", screens[0]);
        Assert.Contains("HintsLabel text \"Hint (5)\"", screens[0]);
        Assert.Contains("Hints [off]", screens[1]);
        Assert.Contains("HintsLabel text \"Hints On\"", screens[1]);
        Assert.Contains("Round 1 (Hints On)\"", screens[1]);
        Assert.Contains("Round1SelectedLabel text \"" + GameManager.GameCore.BestChain.Triplitts[0] + "\"", screens[1]);
        Assert.Equal(4, PlayerPrefs.GetInt(HintManager.FreeHintsKey, 0));
    }

    [Fact]
    public void FreeHintPopupShowsOnTheFiftiethCreditUntilClosed()
    {
        // Stored and written before the run, so the host starts at 49 solves and this win gives
        // the fiftieth credit named in the message below.
        PlayerPrefs.SetInt(HintManager.PuzzleSolvesKey, 49);
        PlayerPrefs.Save();
        List<string> screens = new List<string>();
        Play(Steps(screens, ToBoard("SinglePlayer", "Easy"), WinGame().Append("show"), new[] { "click FreeHintOK", "show" }));

        Assert.Contains("FreeHintMessage text \"You have earned a free hint for\\naccumulating 50 puzzle solve credits!\"", screens[1]);
        Assert.Matches("FreeHintOKLabel text \"[A-Z][A-Za-z ]+!\"", screens[1]);
        Assert.DoesNotContain("FreeHintPanel", screens[2]);
        // One above DefaultFreeHints: the earned hint was added and none was spent.
        Assert.Equal(HintManager.DefaultFreeHints + 1, PlayerPrefs.GetInt(HintManager.FreeHintsKey, 0));
    }

    [Fact]
    public void ShareTakesAScreenshotAndOpensTheChosenSite()
    {
        List<string> screens = new List<string>();
        Play(Steps(screens, ToBoard("SinglePlayer", "Easy"), WinGame().Append("click Share").Append("wait 0.1").Append("show"),
            new[] { "click PostToTwitter", "show" }));

        // The path comes from the console line the capture prints; the file is deleted so nothing
        // is left behind after the test.
        string screenshot = Regex.Match(screens[1], "Screenshot saved: (.*\\.png)").Groups[1].Value;
        Assert.True(File.Exists(screenshot));
        File.Delete(screenshot);
        Assert.Contains("PostToTwitter [on]", screens[1]);
        // Opening a link prints it rather than launching a browser, so the chosen site is checked
        // as text.
        Assert.Contains("Opened URL: http://www.twitter.com", screens[2]);
        Assert.DoesNotContain("SocialMediaPanel", screens[2]);
    }

    [Fact]
    public void MuteIsKeptAcrossARestart()
    {
        List<string> screens = new List<string>();
        Play(Steps(screens, ToMenu.Append("show"), new[] { "click MuteButton", "show" }));
        // A restarted host on the same PlayerPrefs file must come up muted; Single also requires
        // that the restart left exactly one MenuMusic object in SceneObjects.
        Play(Steps(screens, new[] { "wait 6", "show" }));

        Assert.Contains("MuteButton [on] image Unmuted", screens[0]);
        Assert.Contains("MuteButton [on] image Muted", screens[1]);
        Assert.Contains("MuteButton [on] image Muted", screens[2]);
        Assert.True(GameObject.SceneObjects.Single(o => o.name == "MenuMusic").GetComponent<AudioSource>().mute);
    }

    [Fact]
    public void CreditsShowTheProjectAndOpenTheLink()
    {
        List<string> screens = new List<string>();
        // The Website step is kept separate so that screens[2] holds only the link it opens.
        Play(Steps(screens, ToMenu, new[] { "tap CreditsDisplay", "wait 0.1", "show" }, new[] { "tap Website" },
            new[] { "click MainMenu", "wait 0.1", "show" }));

        Assert.Contains("CreditsScreenLabel text \"Thank you for playing Skibbitt!\"", screens[1]);
        Assert.Contains("VersionControl text \"Version 1.0.0\"", screens[1]);
        Assert.Contains("CompanyNameControl text \"Example\\nPuzzle\\nCompany\"", screens[1]);
        Assert.Contains("Opened URL: https://www.puzzlehost.example", screens[2]);
        Assert.Contains("MainMenuPanel", screens[3]);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AdIsShownOnAFinishedGameAfterTheGracePeriodUnlessAdFree(bool AdFree)
    {
        // Set before Play; the base constructor resets it to false for every test.
        UserManager.IsAdFreeUser = AdFree;
        List<string> screens = new List<string>();
        // screens[1] covers the win plus 30 seconds and must show no ad; screens[2] covers 95 more
        // seconds, by which time an ad is expected unless the player is ad-free.
        Play(Steps(screens, ToBoard("SinglePlayer", "Easy"), WinGame().Append("wait 30"), new[] { "wait 95" }));

        Assert.DoesNotContain("Ad shown", screens[1]);
        Assert.Equal(!AdFree, screens[2].Contains("Ad shown: Interstitial_Android"));
    }

    [Fact]
    public void TutorialStepsThroughItsPanels()
    {
        List<string> screens = new List<string>();
        // Two Next presses and two seconds of waiting reach the third panel (index 2); Previous
        // goes back to the second, and TutorialMenu returns to the main menu.
        Play(Steps(screens, ToMenu, new[] { "click Tutorial", "wait 0.5", "show" }, new[] { "click Next", "click Next", "wait 2", "show" },
            new[] { "click Previous", "show" }, new[] { "click TutorialMenu", "wait 0.1", "show" }));

        Assert.Contains("TutorialPanel0", screens[1]);
        Assert.Contains("ScreenTitleText text \"Skibbitt Tutorial\\nRound 1\"", screens[1]);
        Assert.Contains("TutorialPanel2", screens[2]);
        Assert.DoesNotContain("TutorialPanel1", screens[2]);
        // The second panel's animation has put a tile in the workspace and points at it.
        Assert.Matches("tile_0_1_0 text \"\\w+", screens[2]);
        Assert.Contains("HandPointer10 image none RGBA(1.00, 1.00, 1.00, 1.00)", screens[2]);
        Assert.Contains("TutorialPanel1", screens[3]);
        Assert.DoesNotContain("TutorialPanel2", screens[3]);
        Assert.Contains("MainMenuPanel", screens[4]);
    }

    [Fact]
    public void SwipingARoundPanelTurnsTheRoundsToTheirBestTrios()
    {
        List<string> screens = new List<string>();
        // Swiping round 1 left turns the round panels to their best trios, with unknown ones shown
        // as ???; swiping round 2 right turns them back to the selected trios.
        Play(Steps(screens, ToBoard("SinglePlayer", "Easy").Append("show"), new[] { "swipe Round1 left", "show" }, new[] { "swipe Round2 right", "show" }));

        Assert.Contains("Round3Selected", screens[0]);
        Assert.DoesNotContain("Round3Best", screens[0]);
        Assert.Contains("Round3BestLabel text \"Best Chain Triplitt: ???\"", screens[1]);
        Assert.DoesNotContain("Round3Selected", screens[1]);
        Assert.Contains("Round3Selected", screens[2]);
    }
}
