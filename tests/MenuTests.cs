/*
 * Drives the menu flow as a player would and checks the results: each test starts fresh through
 * Play, feeds frames, taps, swipes and keys, then checks the loaded scene, GameModel's statics,
 * saved PlayerPrefs, what GUI drew and the host's log. TapDrawn aims at the centre of the last
 * rect drawn under a name, so most steps follow draw names rather than screen coordinates. Chains
 * of tests share no state, because Fresh restores every static and clears prefs. Deriving from
 * Checked makes a test fail at Dispose if the host recorded any script error.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests : Checked
{
    [Fact]
    public void SplashPassesThroughTheAdSceneToTheMainMenu()
    {
        StringWriter log = Play.Start();
        // The splash stays up through 100 frames; the tap plus 80 frames passes through the ad
        // scene, which only the log shows, to the main menu.
        Play.Go("frames 100");
        Assert.Equal("Splash", Host.LoadedScene);
        Play.Go("tap 400 240", "frames 80");
        Assert.Equal("MainMenu", Host.LoadedScene);
        Assert.Contains("scene: WrapperAdd", log.ToString());
        // Arriving at the menu is not enough to reach GameMenu: the state waits at GameSoundPopUp
        // until the sound choice is made.
        Assert.Equal(GameModel.GameState.GameSoundPopUp, GameModel._GameState);
    }

    [Fact]
    public void SoundPopupChoiceSetsSoundsAndTheRateCountPicksTheNextScreen()
    {
        // ToMenu picks the popup's first button, which turns both sounds on and starts menu music.
        StringWriter log = Play.ToMenu();
        Assert.True(GameModel._isBGSoundEnabled && GameModel._isCarSoundEnabled);
        Assert.Contains("sound: play menu-music", log.ToString());
        Assert.Equal(GameModel.GameState.GameMenu, GameModel._GameState);
        // One pass through the popup leaves the rate count at 2.
        Assert.Equal(2, PlayerPrefs.GetInt("rate"));

        // Reloading the splash without Fresh keeps the prefs, so the count carries on from 2.
        Host.LoadScene("Splash");
        Play.Go("frames 240");
        Play.TapDrawn("SoundPopUp/2");
        Assert.False(GameModel._isBGSoundEnabled || GameModel._isCarSoundEnabled);
        Assert.Equal(GameModel.GameState.GameSoundPopUp, GameModel._GameState);
        Assert.NotNull(GUI.Drawn.Find(d => d.Name == "rateus/bg"));
        // From 2, this second pass bumps the count to 3 and shows the rate popup instead of moving
        // to GameMenu.
        Assert.Equal(3, PlayerPrefs.GetInt("rate"));
    }

    [Fact]
    public void RatePopupLinksAndEscape()
    {
        StringWriter log = Play.Start();
        // Preset to 2 so this pass through the popup brings up the rate popup, as traced above.
        PlayerPrefs.SetInt("rate", 2);
        Play.Go("frames 240");
        Play.TapDrawn("SoundPopUp/1");
        Play.TapDrawn("rateus/1");
        Assert.Contains("open url: market://details?id=com.example.jumpinghillclimb", log.ToString());
        Assert.Equal(1000, PlayerPrefs.GetInt("rate"));
        // Reset to 5 so the next check proves the feedback link also writes 1000, not only the
        // store link.
        PlayerPrefs.SetInt("rate", 5);
        Play.TapDrawn("rateus/2");
        Assert.Contains("open url: mailto:support@game-studio.example?subject=Feedback%20for%20Jumping%20Hill%20Climb%20%28A%29&body=", log.ToString());
        Assert.Equal(1000, PlayerPrefs.GetInt("rate"));
        // Escape closes the rate popup and lets the state move on to GameMenu.
        Play.Go("key escape", "frames 2");
        Assert.Equal(GameModel.GameState.GameMenu, GameModel._GameState);
        Assert.Null(GUI.Drawn.Find(d => d.Name == "rateus/bg"));
    }

    [Fact]
    public void MainMenuButtonsAndPages()
    {
        StringWriter log = Play.ToMenu();
        // These link, page and share buttons leave the menu in place, so each tap can follow the
        // last directly.
        Play.TapDrawn("Mainmenu/Buttons/2");
        Assert.Contains("open url: http://games-store.example/UC.ASPX?type=2", log.ToString());
        Play.TapDrawn("Mainmenu/Buttons/6");
        Assert.Contains("open url: https://www.facebook.com/pages/Example-Game-Studio/000000000000000", log.ToString());
        Play.TapDrawn("Mainmenu/Buttons/7");
        Assert.Contains("intent: action=android.intent.action.SEND | type=text/plain", log.ToString());
        Play.TapDrawn("Mainmenu/Buttons/4");
        // Help and About draw first in the list; escape and a frame bring the menu back.
        Assert.Equal("Mainmenu/help", GUI.Drawn[0].Name);
        Play.Go("key escape", "frames 1");
        Play.TapDrawn("Mainmenu/Buttons/5");
        Assert.Equal("Mainmenu/About", GUI.Drawn[0].Name);
        Play.Go("key escape", "frames 10");
        Play.TapDrawn("Mainmenu/Buttons/3");
        Assert.Equal(GameModel.GameState.GameScore, GameModel._GameState);
        // The score screen is left by resetting the state directly; one frame redraws the menu
        // before the next tap.
        GameModel._GameState = GameModel.GameState.GameMenu;
        Play.Go("frames 1");
        Play.TapDrawn("Mainmenu/Buttons/1");
        Assert.Equal("SelectionScene", Host.LoadedScene);
        Play.Go("key escape", "frames 2");
        Assert.Equal("MainMenu", Host.LoadedScene);
    }

    [Fact]
    public void CarSelectionSwipesTogglesAndSelects()
    {
        StringWriter log = Play.ToMenu();
        PlayerPrefs.SetInt("TotalCoins", 1234);
        // The Car2 key does not belong to the second car: buying that car writes Car1, so here the
        // second car keeps its lock and Car2 unlocks the third.
        PlayerPrefs.SetInt("Car2", 1);
        Play.TapDrawn("Mainmenu/Buttons/1");
        Play.Go("frames 5");
        // Coins are drawn zero-padded to five digits after " -": 1234 becomes " -01234".
        Assert.Contains(GUI.Drawn, d => d.Text == " -01234");
        // The second drawn item is the current car's name plate, which the later checks use to
        // track which car is shown.
        Assert.Equal("Selection/carselection/name/1", GUI.Drawn[1].Name);
        Assert.DoesNotContain(UnityEngine.UI.Button.Visible(), b => b.Name == "car1-lock");

        // A right-to-left swipe moves on one car: minButtonNum ends at 1, the plate shows car 2,
        // its engine sound plays and its lock shows.
        Play.Go("swipe 600 240 300 240", "frames 10");
        Assert.Equal(1, GameModel.minButtonNum);
        Assert.Equal("Selection/carselection/name/2", GUI.Drawn[1].Name);
        Assert.Contains("sound: play car-2", log.ToString());
        Assert.Contains(UnityEngine.UI.Button.Visible(), b => b.Name == "car2-lock");

        // The screen's toggles flip the car-sound and music flags, and turning music off stops the
        // game music.
        Play.TapDrawn("Selection/carselection/sound-on");
        Assert.False(GameModel._isCarSoundEnabled);
        Play.TapDrawn("Selection/carselection/music");
        Assert.False(GameModel._isBGSoundEnabled);
        Assert.Contains("sound: stop game-music", log.ToString());
        Play.TapDrawn("Selection/carselection/share-button");
        // Replace maps the full extra name onto the short one, so either form in the log passes.
        Assert.Contains("EXTRA_TEXT", log.ToString().Replace("android.intent.extra.TEXT", "EXTRA_TEXT"));
        Play.TapDrawn("Selection/carselection/settings");
        Assert.Equal("rateus/bg", GUI.Drawn[1].Name);
        Play.Go("key escape", "frames 1");

        // Tapping the centre on a locked car opens a popup; PopUpButton/1 closes it.
        Play.Go("tap 400 240");
        Assert.Equal("Selection/popup/2", GUI.Drawn[1].Name);
        Play.TapDrawn("Selection/PopUpButton/1");
        // A second swipe reaches the third car, unlocked by Car2, and selecting it saves index 2
        // and loads the route scene.
        Play.Go("swipe 600 240 300 240", "frames 10", "tap 400 240", "frames 1");
        Assert.Equal("path", Host.LoadedScene);
        Assert.Equal(2, PlayerPrefs.GetInt("SelectedCar"));
        Assert.Equal(2, GameModel._CarSelected);
    }

    [Fact]
    public void BuyingACarWithEnoughCoins()
    {
        Play.ToMenu();
        // 5000 coins with no cars owned; the purchase leaves 1000, so the second car costs 4000.
        PlayerPrefs.SetInt("TotalCoins", 5000);
        Play.TapDrawn("Mainmenu/Buttons/1");
        Play.Go("frames 6", "swipe 600 240 300 240", "frames 10", "tap 400 240", "frames 1");
        // PopUpButton/2 is the buy button, drawn only when coins are enough.
        Play.TapDrawn("Selection/PopUpButton/2");
        Play.Go("frames 2");
        Assert.Equal(1000, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal(1, PlayerPrefs.GetInt("Car1"));
        Assert.DoesNotContain(UnityEngine.UI.Button.Visible(), b => b.Name == "car2-lock");
    }

    [Fact]
    public void RouteSelectionBuysLoadsAndGoesBack()
    {
        StringWriter log = Play.ToMenu();
        // Tapping the first car goes straight to route selection, where the second route costs
        // 4000: 4500 leaves 500, stored under Path1.
        PlayerPrefs.SetInt("TotalCoins", 4500);
        Play.TapDrawn("Mainmenu/Buttons/1");
        Play.Go("tap 400 240", "frames 6");
        Assert.Equal("path", Host.LoadedScene);
        Play.Go("swipe 600 240 300 240", "frames 10", "tap 400 240", "frames 1");
        Play.TapDrawn("Selection/PopUpButton/2");
        Assert.Equal(500, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal(1, PlayerPrefs.GetInt("Path1"));
        Play.Go("frames 2", "key escape", "frames 1");
        Assert.Equal("SelectionScene", Host.LoadedScene);
        // Back in the route scene, the bought second route now loads: the loading screen draws
        // first and 60 frames later gameplay starts with path index 1.
        Play.Go("tap 400 240", "frames 6", "swipe 600 240 300 240", "frames 10", "tap 400 240");
        Assert.Equal(GameModel.GameScene.SceneLoading, GameModel._GameScene);
        Assert.Equal("Loading/bg", GUI.Drawn[0].Name);
        Play.Go("frames 60");
        Assert.Equal("GamePlay", Host.LoadedScene);
        Assert.Equal(1, GameModel._PathSelected);
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedPath"));
        Assert.Contains("sound: stop game-music", log.ToString());
    }

    [Fact]
    public void TooFewCoinsLeaveOnlyTheBackButton()
    {
        Play.ToMenu();
        // 100 coins is below the route price, so the popup offers only its back button.
        PlayerPrefs.SetInt("TotalCoins", 100);
        Play.TapDrawn("Mainmenu/Buttons/1");
        Play.Go("tap 400 240", "frames 6", "swipe 600 240 300 240", "frames 10", "tap 400 240", "frames 1");
        Assert.DoesNotContain(GUI.Drawn, d => d.Name == "Selection/PopUpButton/2");
        Play.Tap(237, 330);
        Play.TapDrawn("Selection/PopUpButton/1");
        // Nothing is spent or written, the route keeps its lock and the popup is gone.
        Assert.Equal(100, PlayerPrefs.GetInt("TotalCoins"));
        Assert.False(PlayerPrefs.HasKey("Path1"));
        Assert.Contains(UnityEngine.UI.Button.Visible(), b => b.Name == "route2-lock");
        Assert.DoesNotContain(GUI.Drawn, d => d.Name == "Selection/PathSelection/popup/2");
    }

    [Fact]
    public void ExitPromotionShowsTheOfflineAdThenQuits()
    {
        StringWriter log = Play.ToMenu();
        // Escape on the main menu brings up the exit promotion; tapping it opens its link, and
        // closing it shows the closing screen until the host is asked to quit.
        Play.Go("frames 10", "key escape", "frames 1");
        Assert.Equal("ExitAd/1", GUI.Drawn[0].Name);
        Play.Go("tap 300 200");
        Assert.Contains("open url: http://www.mirotro.com/links/goto_story_app.aspx?platform=android", log.ToString());
        Play.TapDrawn("Add/x");
        Assert.Equal("Closing", GUI.Drawn[0].Name);
        Play.Go("frames 200");
        Assert.True(Host.QuitRequested);
        // The quit request is the last thing logged.
        Assert.EndsWith("quit" + System.Environment.NewLine, log.ToString());
    }
}
