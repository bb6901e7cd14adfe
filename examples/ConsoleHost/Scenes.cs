// The game's five scenes, built in code as the engine's scene files would hold them: each script
// placed on its object with its public fields filled, and each button wired to its handler.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the objects of each scene by index, into a scene that LoadScene has just emptied. The
/// builders share helpers: Make creates a named object with one component and an optional parent,
/// LabelledButton adds a text child named after the button, and TrioPanel and Tile put together the
/// board's tile panels. A button whose handler belongs to a component on that same button is made
/// with no listener, and the listener is added once that component exists. Nothing here calls
/// script messages; the host's next frame wakes every new script.
/// </summary>
public static class Scenes
{
    public static void Build(int index)
    {
        // Indexes 0 to 4 match the scene indexes that Globals names. Any other index builds
        // nothing and leaves the scene empty.
        switch (index)
        {
            case 0: Splash(); break;
            case 1: MainMenu(); break;
            case 2: Board(); break;
            case 3: Credits(); break;
            case 4: Tutorial(); break;
        }
    }

    // An object with one component, under a parent when one is given.
    private static T Make<T>(string name, Component parent = null) where T : Component, new()
    {
        GameObject o = new GameObject(name);
        // With no parent, the object stays at the top level of the scene.
        if (parent != null) o.transform.SetParent(parent.transform);
        return o.AddComponent<T>();
    }

    private static Button LabelledButton(string name, Component parent, UnityAction onClick)
    {
        Button button = Make<Button>(name, parent);
        // A null handler leaves the button with no listener, for callers that wire it once they
        // have added a component to the button.
        if (onClick != null) button.onClick.AddListener(onClick);
        // For example, Exit gets a child ExitLabel showing "Exit".
        Make<TMP_Text>(name + "Label", button).text = name;
        return button;
    }

    private static TriplittPanelControl TrioPanel(string name, Component parent, int round, bool best)
    {
        TriplittPanelControl trio = Make<TriplittPanelControl>(name, parent);
        trio.RoundNumber = round;
        trio.IsBestTriplittPanel = best;
        // Each trio gets four star images, named Star0 to Star3 after the panel's name.
        for (int i = 0; i < 4; i++) trio.RatingStars.Add(Make<Image>(name + "Star" + i, trio).gameObject);
        trio.TriplittLabel = Make<TMP_Text>(name + "Label", trio).gameObject;
        trio.ScoreLabel = Make<TMP_Text>(name + "Score", trio).gameObject;
        trio.TotalScoreLabel = Make<TMP_Text>(name + "Total", trio).gameObject;
        return trio;
    }

    private static void Splash()
    {
        AudioSource sound = Make<AudioSource>("SplashSound");
        Make<Image>("FadePanel").gameObject.AddComponent<FadePanel>().SoundPlayer = sound;
        Make<Image>("BlinkPanel").gameObject.AddComponent<BlinkPanel>();
        Make<Image>("TileSpinner").gameObject.AddComponent<TileSpinner>();
    }

    private static void MainMenu()
    {
        Make<DBManager>("DBManager");
        Make<UserManager>("UserManager");
        Make<AdsInitializer>("AdsInitializer");
        Make<HintManager>("HintManager");
        TutorialFirstTimeCheck firstTime = Make<TutorialFirstTimeCheck>("TutorialFirstTimeCheck");
        SceneNavigation nav = Make<SceneNavigation>("SceneNavigation");

        MenuControl menu = Make<MenuControl>("MenuControl");
        // The four menu panels are bare objects with no component. They only parent buttons and
        // are handed to MenuControl.
        menu.MainMenuPanel = new GameObject("MainMenuPanel");
        menu.DifficultyPanel = new GameObject("DifficultyPanel");
        menu.LoginPanel = new GameObject("LoginPanel");
        menu.ViewTutorialPanel = new GameObject("ViewTutorialPanel");
        Transform main = menu.MainMenuPanel.transform, difficulty = menu.DifficultyPanel.transform;

        string[] modes = { "Tutorial", "SinglePlayer", "Daily", "Tournament" };
        // Modes 1 to 3 skip Tutorial at index 0, so the buttons read SinglePlayer, Daily and
        // Tournament, and each button's GameModeButton gets the same number.
        for (int mode = 1; mode <= 3; mode++)
        {
            // The copy is needed because the lambda captures the loop variable itself, which is
            // shared across passes. Capturing mode would make every button call SetGameMode(4),
            // its value after the loop.
            int chosen = mode;
            LabelledButton(modes[mode], main, () => nav.SetGameMode(chosen)).gameObject.AddComponent<GameModeButton>().GameMode = mode;
        }
        LabelledButton("Tutorial", main, nav.ShowTutorial);
        LabelledButton("Exit", main, nav.ExitGame);

        Make<TMP_Text>("GameModeLabel", difficulty).gameObject.AddComponent<GameModeLabel>();
        string[] difficulties = { "Tutorial", "Easy", "Standard", "Expert" };
        for (int level = 1; level <= 3; level++)
        {
            // A copy for the same reason. The buttons read Easy, Standard and Expert and pass 1, 2
            // and 3 to PlayGame.
            int chosen = level;
            LabelledButton(difficulties[level], difficulty, () => nav.PlayGame(chosen));
        }
        LabelledButton("Cancel", difficulty, nav.CancelDifficultySelection);

        LabelledButton("ViewTutorial", menu.ViewTutorialPanel.transform, firstTime.ViewTutorial);
        LabelledButton("SkipTutorial", menu.ViewTutorialPanel.transform, firstTime.CancelTutorial);

        Make<TMP_Text>("WelcomeMessage").gameObject.AddComponent<WelcomeMessage>();
        Make<TMP_Text>("MOTDScroller").gameObject.AddComponent<MOTDScroller>();
        Make<TMP_Text>("VersionControl").gameObject.AddComponent<VersionControl>();
        Make<TMP_Text>("CompanyNameControl").gameObject.AddComponent<CompanyNameControl>();
        Make<TMP_Text>("AdStatusControl").gameObject.AddComponent<AdStatusControl>();
        Make<TMP_Text>("HintStatusControl").gameObject.AddComponent<HintStatusControl>();

        AudioSource music = Make<AudioSource>("MenuMusic");
        // No listener yet: ToggleMuteStatus belongs to the MuteButton added to this same object
        // below, and the menu music is its one sound source.
        Button muteButton = LabelledButton("MuteButton", null, null);
        muteButton.gameObject.AddComponent<Image>();
        MuteButton mute = muteButton.gameObject.AddComponent<MuteButton>();
        mute.SoundPlayers = new List<GameObject> { music.gameObject };
        muteButton.onClick.AddListener(mute.ToggleMuteStatus);

        TMP_Text credits = Make<TMP_Text>("CreditsDisplay");
        // The text is set at build time; CreditsDisplay runs only from the next frame.
        credits.text = "Credits";
        credits.gameObject.AddComponent<CreditsDisplay>();

        SkibbittStoreControl store = Make<SkibbittStoreControl>("Store");
        // The result text sits under the store object, as do the five purchase buttons, each bound
        // to one store method.
        store.TransactionResults = Make<TMP_Text>("TransactionResults", store).gameObject;
        LabelledButton("BuyAdFree30", store, store.PurchaseAdFree30);
        LabelledButton("BuyAdFree180", store, store.PurchaseAdFree180);
        LabelledButton("BuyAdFree365", store, store.PurchaseAdFree365);
        LabelledButton("BuyHints5", store, store.PurchaseHints5);
        LabelledButton("BuyHints25", store, store.PurchaseHints25);
    }

    private static void Board()
    {
        SceneNavigation nav = Make<SceneNavigation>("SceneNavigation");
        GameBoard board = Make<GameBoard>("GameBoard");
        board.ScreenTitlePanel = Make<Image>("ScreenTitlePanel").gameObject;
        board.ScreenTitleText = Make<TMP_Text>("ScreenTitleText", board.ScreenTitlePanel.transform).gameObject;
        board.TimerPanel = Make<TMP_Text>("Timer").gameObject;
        board.TotalScorePanel = Make<TMP_Text>("TotalScore").gameObject;
        board.PleaseWaitPanel = Make<PleaseWaitControl>("PleaseWaitPanel").gameObject;
        board.FireworksPanel = Make<Image>("FireworksPanel").gameObject;

        SocialMediaControl social = Make<SocialMediaControl>("SocialMediaControl");
        // The capture control has its own object, which SocialMediaControl receives as a
        // GameObject.
        social.CaptureAndSaveControl = Make<CaptureAndSave>("CaptureAndSave").gameObject;
        board.SocialMediaPanel = new GameObject("SocialMediaPanel");
        Transform popup = board.SocialMediaPanel.transform;
        // Each post button passes its site's enum value, cast to int, to the same handler.
        LabelledButton("PostToFacebook", popup, () => social.PostToSocialMedia((int)SocialMediaControl.SocialMediaSites.Facebook));
        LabelledButton("PostToTwitter", popup, () => social.PostToSocialMedia((int)SocialMediaControl.SocialMediaSites.Twitter));
        LabelledButton("PostToInstagram", popup, () => social.PostToSocialMedia((int)SocialMediaControl.SocialMediaSites.Instagram));
        LabelledButton("ClosePopup", popup, social.ClosePopup);

        FreeHintControl freeHint = Make<FreeHintControl>("FreeHintPanel");
        board.FreeHintPanel = freeHint.gameObject;
        freeHint.MessageTextbox = Make<TMP_Text>("FreeHintMessage", freeHint).gameObject;
        // The only TMP_Text under the button is the label that LabelledButton made, so the script
        // lands on that label.
        LabelledButton("FreeHintOK", freeHint, freeHint.ClosePopup).GetComponentInChildren<TMP_Text>().gameObject.AddComponent<FreeHintOKButtonText>();
        // Popups start hidden, so their scripts start when they are first shown.
        board.SocialMediaPanel.SetActive(false);
        board.FreeHintPanel.SetActive(false);

        board.GameRoundPanels = new List<GameObject>();
        // There are three rounds, each with a swipeable panel whose subpanels run in the order
        // selected trio, tile row, best trio. Column 0 holds six tiles; columns 1 and 2 hold three
        // each.
        for (int round = 1; round <= 3; round++)
        {
            Image roundPanel = Make<Image>("Round" + round);
            roundPanel.gameObject.AddComponent<SwipePanel>();
            GameRoundPanel subpanels = roundPanel.gameObject.AddComponent<GameRoundPanel>();
            board.GameRoundPanels.Add(roundPanel.gameObject);
            TriplittPanelControl selected = TrioPanel("Round" + round + "Selected", roundPanel, round, false);
            Image tiles = Make<Image>("Round" + round + "Tiles", roundPanel);
            TriplittPanelControl best = TrioPanel("Round" + round + "Best", roundPanel, round, true);
            subpanels.Subpanels = new List<GameObject> { selected.gameObject, tiles.gameObject, best.gameObject };
            for (int position = 0; position < 6; position++) Tile(tiles, round, 0, position);
            for (int position = 0; position < 3; position++) Tile(selected, round, 1, position);
            for (int position = 0; position < 3; position++) Tile(best, round, 2, position);
        }

        // The workspace is round 0, column 1, so its three tiles are labelled only.
        TriplittPanelControl workspace = TrioPanel("Workspace", null, 0, false);
        for (int position = 0; position < 3; position++) Tile(workspace, 0, 1, position);
        // Bookmark rows use round -1 and put the bookmark number in the column. For example,
        // bookmark 2 gives Tile(row, -1, 2, p), which is a bookmark and not a best tile, because a
        // best tile also needs a round above 0.
        for (int bookmark = 0; bookmark < GameManager.MaxBookmarks; bookmark++)
        {
            Image row = Make<Image>("Bookmark" + bookmark);
            for (int position = 0; position < 3; position++) Tile(row, -1, bookmark, position);
            // The listener is added after RemoveBookmark, which also carries the row's number.
            RemoveBookmark remove = LabelledButton("RemoveBookmark" + bookmark, row, null).gameObject.AddComponent<RemoveBookmark>();
            remove.BookmarkID = bookmark;
            remove.GetComponent<Button>().onClick.AddListener(remove.RemoveFromBookmarks);
        }

        TriplittPanel triplittPanel = Make<TriplittPanel>("TriplittPanel");
        triplittPanel.Tiles = new List<GameObject>();
        for (int i = 0; i < 3; i++) triplittPanel.Tiles.Add(Make<Image>("TriplittPanelTile" + i, triplittPanel).gameObject);
        triplittPanel.Label = Make<TMP_Text>("TriplittPanelLabel", triplittPanel).gameObject;

        WorkspaceActionControl actions = Make<WorkspaceActionControl>("WorkspaceActions");
        // Accept uses ID 0, where the other buttons use the named IDs of WorkspaceButtonControl.
        WorkspaceButton(actions, "Accept", 0, w => w.AcceptWorkspace);
        WorkspaceButton(actions, "Clear", WorkspaceButtonControl.ButtonIDClear, w => w.ClearWorkspace);
        WorkspaceButton(actions, "Bookmark", WorkspaceButtonControl.ButtonIDBookmark, w => w.BookmarkWorkspace);
        WorkspaceButton(actions, "Undo", WorkspaceButtonControl.ButtonIDUndo, w => w.Undo);
        WorkspaceButton(actions, "Reset", WorkspaceButtonControl.ButtonIDResetGame, w => w.ResetCurrentGame);
        WorkspaceButton(actions, "NewGame", WorkspaceButtonControl.ButtonIDNewGame, w => w.CreateNewGame);
        // This lambda runs once at build time, inside WorkspaceButton. It adds one HintManager to
        // the Hints button and binds that component's ConsumeHint.
        Button hints = WorkspaceButton(actions, "Hints", WorkspaceButtonControl.ButtonIDHintUse, w => w.gameObject.AddComponent<HintManager>().ConsumeHint);
        // The Share handler ignores the button's control and calls SocialMediaControl.
        Button share = WorkspaceButton(actions, "Share", WorkspaceButtonControl.ButtonIDSocialMedia, w => social.InitSocialMediaPost);
        actions.HintsButton = hints.gameObject;
        actions.SocialMediaButton = share.gameObject;

        Make<AdManager>("AdManager");
        // MAIN_MENU is 1, the index that Build turns into MainMenu.
        LabelledButton("MainMenu", null, () => nav.SetScene((int)Globals.SceneIndex.MAIN_MENU));
    }

    private static Button WorkspaceButton(Component parent, string name, int id, System.Func<WorkspaceButtonControl, UnityAction> handler)
    {
        Button button = LabelledButton(name, parent, null);
        WorkspaceButtonControl control = button.gameObject.AddComponent<WorkspaceButtonControl>();
        control.ButtonID = id;
        // The handler is chosen only after the control exists, so it can be a method of that
        // control.
        button.onClick.AddListener(handler(control));
        return button;
    }

    // A tile named by its ID that shows its tile's name; the best chain's tiles keep theirs hidden
    // until the game is over, as TileUnlabelled draws them.
    private static void Tile(Component parent, int round, int column, int position)
    {
        Image tile = Make<Image>(GameManager.GenerateTileID(round, column, position), parent);
        // A round-2 tile in column 2 is a best tile and gets only TileUnlabelled and no text. A
        // round-1 tile in column 0 gets only TileLabelled. A tile with round -1 gets both.
        bool isBest = column == 2 && round > 0, isBookmark = round < 0;
        if (!isBest)
        {
            TileLabelled labelled = tile.gameObject.AddComponent<TileLabelled>();
            labelled.RoundNumber = round;
            labelled.ColumnID = column;
            labelled.PositionID = position;
            // Image and label are both the tile object itself, which holds the Image and the
            // TMP_Text added next.
            labelled.TileImage = labelled.Label = tile.gameObject;
            tile.gameObject.AddComponent<TMP_Text>();
        }
        if (isBest || isBookmark)
        {
            TileUnlabelled unlabelled = tile.gameObject.AddComponent<TileUnlabelled>();
            unlabelled.RoundNumber = round;
            unlabelled.ColumnID = column;
            unlabelled.PositionID = position;
            unlabelled.IsBestChainTile = isBest;
            unlabelled.IsBookmarkTile = isBookmark;
        }
    }

    private static void Credits()
    {
        SceneNavigation nav = Make<SceneNavigation>("SceneNavigation");
        Make<TMP_Text>("CreditsScreenLabel").gameObject.AddComponent<CreditsScreenLabel>();
        Make<TMP_Text>("VersionControl").gameObject.AddComponent<VersionControl>();
        TMP_Text website = Make<TMP_Text>("Website");
        website.text = "https://www.puzzlehost.example";
        // The website text also goes to SecretDevModeControl below.
        website.gameObject.AddComponent<HyperlinkLabel>();

        // The company name is the label that takes the secret tap code.
        TMP_Text company = Make<TMP_Text>("CompanyNameControl");
        company.gameObject.AddComponent<CompanyNameControl>();
        SecretDevModeControl secret = company.gameObject.AddComponent<SecretDevModeControl>();
        secret.CompanyWebsiteTextbox = website.gameObject;
        // The token panel is a bare object holding the token input and the save button. That
        // button's listener is the SecretDevButton added to the button itself.
        secret.TokenInputPanel = new GameObject("TokenInputPanel");
        secret.SkibbittAppTokenTextbox = Make<TMP_InputField>("TokenInput", secret.TokenInputPanel.transform).gameObject;
        Button save = LabelledButton("SaveToken", secret.TokenInputPanel.transform, null);
        save.onClick.AddListener(save.gameObject.AddComponent<SecretDevButton>().SetToken);

        LabelledButton("MainMenu", null, () => nav.SetScene((int)Globals.SceneIndex.MAIN_MENU));
    }

    private static void Tutorial()
    {
        // The tutorial scene is a full Board scene with the tutorial objects added on top.
        Board();
        TutorialManager tutorial = Make<TutorialManager>("TutorialManager");
        tutorial.OverlayPanels = new List<GameObject>();
        for (int i = 0; i < 7; i++) tutorial.OverlayPanels.Add(new GameObject("TutorialPanel" + i));
        tutorial.HandPointers = new List<TutorialManager.GameObjectList>();
        // Five rows of four hand pointers, named by row and then column: HandPointer32 is row 3,
        // column 2.
        for (int row = 0; row < 5; row++)
        {
            TutorialManager.GameObjectList pointers = new TutorialManager.GameObjectList { objects = new List<GameObject>() };
            for (int column = 0; column < 4; column++) pointers.objects.Add(Make<Image>("HandPointer" + row + column).gameObject);
            tutorial.HandPointers.Add(pointers);
        }
        LabelledButton("Previous", null, tutorial.PreviousPanel);
        LabelledButton("Next", null, tutorial.NextPanel);
        LabelledButton("TutorialMenu", null, tutorial.MainMenu);
    }
}
