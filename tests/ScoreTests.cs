/*
 * Runs the score screens against a loopback server. Send posts scores the way the game builds its
 * link, then tests walk the score board, the game-over totals and the submit popup. They check the
 * drawn text, the flag images and the saved prefs.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScoreTests : Online
{
    /// <summary>A score sent as the game sends one (through the proxy to the stand-in).</summary>
    internal static string Send(string name, string country, int score)
    {
        // Name, country and score are appended as query parameters to the game's own score link.
        return new WWW(ScoreScene.GetScoreLink() + "&Name=" + name + "&Country=" + country + "&Score=" + score).text;
    }

    static bool Shows(string text) { return GUI.Drawn.Any(d => d.Text == text); }

    /// <summary>The game-over screen after a run of the given totals, its frame ad closed.</summary>
    static StringWriter GameOverAfter(int distance, int coins, int airTime, System.Action prefs = null)
    {
        // The setup runs before the game-over scene loads, so the totals it sets are the ones the
        // screen reads.
        StringWriter log = Play.ToGameOver(() =>
        {
            if (prefs != null) prefs();
            GameModel._DistanceMileStone = distance;
            GameModel._Coins = coins;
            GameModel._mAirTime = airTime;
            GameModel._Fuel = 0.5f;
        });
        Play.Go("frames 3");
        Play.TapDrawn("Add/x");
        Play.Go("frames 5");
        return log;
    }

    [Fact]
    public void TheScoreBoardShowsTheLeaderTheListAndTheLocalBest()
    {
        Send("ann_lee", "India", 300);
        Send("bob", "Canada", 200);
        Play.ToMenu();
        // The local best is set and the menu reloaded before opening the board, which then shows
        // it under "Not Found" since this player has no server entry.
        PlayerPrefs.SetInt("LocalBestTraveleDis", 123);
        Host.LoadScene("MainMenu");
        Play.Go("frames 60");
        Play.TapDrawn("Mainmenu/Buttons/3");
        Play.Go("frames 10");
        Assert.True(Shows("Name : Ann lee") && Shows("Country : India") && Shows("Score : 300"));
        Assert.True(Shows("Name : Not Found") && Shows("Score : 123"));
        Assert.Equal(new Rect(650, 103, 84, 84).ToString(), GUI.Drawn.Single(d => d.Name == "http://www.scores.example/CountryFlag/flags/India.png").Rect.ToString());

        Play.TapDrawn("ScoreScreen/more");
        Play.Go("frames 2");
        Assert.True(Shows("Ann lee") && Shows("Bob") && Shows("Canada") && Shows("200"));
        Assert.Contains(GUI.Drawn, d => d.Name == "http://www.scores.example/CountryFlag/flags/Canada.png");
        // A vertical swipe scrolls the list, moving the row's y.
        float y = GUI.Drawn.First(d => d.Text == "Bob").Rect.y;
        Play.Go("swipe 400 300 400 200", "frames 1");
        Assert.NotEqual(y, GUI.Drawn.First(d => d.Text == "Bob").Rect.y);
        Play.Go("key escape", "frames 1");

        // Edit opens the keyboard; the typed text is saved as PlayerName and shown at once.
        Play.TapDrawn("ScoreScreen/edit");
        Assert.True(TouchScreenKeyboard.visible);
        Play.Go("type Zed", "frames 1");
        Assert.Equal("Zed", PlayerPrefs.GetString("PlayerName"));
        Assert.True(Shows("Name : Zed"));
        Play.Go("key escape", "frames 1");
        Assert.Equal(GameModel.GameState.GameMenu, GameModel._GameState);
    }

    [Fact]
    public void TheGameOverScreenShowsTotalsAndTheWorldLeader()
    {
        Send("ann_lee", "India", 300);
        StringWriter log = GameOverAfter(61, 14, 1);
        Assert.Contains(GUI.Drawn, d => d.Name == "gameover/1");
        // Distance, coins and air time are each drawn zero-padded to three digits.
        Assert.True(Shows("DISTANCE : 061m") && Shows("COIN : 014") && Shows("AIR TIME : 001") && Shows("TOTAL SCORE : 114"));
        Assert.True(Shows("Name : Ann lee") && Shows("Country : India") && Shows("Score : 300"));
        Assert.Contains(GUI.Drawn, d => d.Name == "http://www.scores.example/CountryFlag/flags/India.png".Replace("www.scores", "flags"));
        // Reflection reads the private flag texture; the same object after ten more frames shows
        // it is fetched once rather than every frame.
        var flag = typeof(GameOver).GetField("mFlagThumbnail", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        object shown = flag.GetValue(Object.FindObjectOfType<GameOver>());
        Play.Go("frames 10");
        Assert.Same(shown, flag.GetValue(Object.FindObjectOfType<GameOver>()));

        Play.TapDrawn("gameover/Buttons/Rate-Us");
        Assert.Contains(GUI.Drawn, d => d.Name == "rateus/bg");
        Play.Go("key escape", "frames 1");
        Play.TapDrawn("gameover/Buttons/Replay");
        Assert.Equal("GamePlay", Host.LoadedScene);

        // A fresh low-scoring game over; escape from it leads to route selection.
        GameOverAfter(10, 0, 0);
        Play.Go("key escape", "frames 1");
        Assert.Equal("path", Host.LoadedScene);
    }

    [Fact]
    public void SubmittingScoresGivesTheRanksTheServerComputed()
    {
        GameOverAfter(61, 14, 1);
        Play.TapDrawn("gameover/Buttons/Submit");
        Play.Go("frames 2");
        // With no name saved, the popup shows "Not Found", and the default country is saved and
        // drawn cut to twelve characters plus "..".
        Assert.True(Shows("Not Found") && Shows("United Kingd.."));
        Assert.Contains(GUI.Drawn, d => d.Name == "http://www.scores.example/CountryFlag/flags/United_Kingdom.png");
        Assert.Equal("United Kingdom", PlayerPrefs.GetString("Country"));

        Play.TapDrawn("SubmitPopUp/submit");
        Play.Go("frames 2");
        // Submitting with no name entered shows no alert.
        Assert.DoesNotContain(GUI.Drawn, d => d.Name == "SubmitPopUp/Alert");

        // Raw taps on the name field and then the country list.
        Play.Tap(130, 165);
        Play.Go("type Bob", "frames 1");
        Assert.True(Shows("Bob"));
        Play.Tap(130, 305);
        Play.Go("frames 1");
        GuiDraw india = GUI.Drawn.Single(d => d.Kind == "button" && d.Text == "India");
        Play.Tap(india.Rect.center.x, india.Rect.center.y);
        Play.Go("frames 2");
        Assert.Equal("India", PlayerPrefs.GetString("Country"));
        Assert.Contains(GUI.Drawn, d => d.Name == "http://www.scores.example/CountryFlag/flags/India.png");

        Play.TapDrawn("SubmitPopUp/submit");
        Play.Go("frames 2");
        Assert.Contains(GUI.Drawn, d => d.Name == "SubmitPopUp/Alert");
        Assert.True(Shows("Hello \n\nBob! you made your country\n( India ) proud since \nyou have highest\nscore in the World."));
        Play.TapDrawn("SubmitPopUp/ok");
        Assert.Equal("GameOver", Host.LoadedScene);

        // A second run with no coins scores lower and gets the top-ten wording; escape then
        // returns to the main menu.
        Play.SubmitFromGameOver(() =>
        {
            PlayerPrefs.SetString("PlayerName", "Cy");
            GameModel._Coins = 0;
        });
        Assert.True(Shows("Hello! \n\nCy! You are among\nthe top 10 scorers in the world :)"));
        Play.Go("key escape", "frames 2");
        Assert.Equal("MainMenu", Host.LoadedScene);
        Assert.Contains(GUI.Drawn, d => d.Name == "Mainmenu/Buttons/1");
    }

    [Fact]
    public void WithoutAServerTheAlertSaysTheConnectionFailed()
    {
        // Points requests at a closed local port, so submitting fails and the popup shows the
        // connection alert.
        System.Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:9");
        Play.SubmitFromGameOver(() => PlayerPrefs.SetString("PlayerName", "Dee"));
        Assert.True(Shows("Unable to establish connection.\n\n Please try again!"));
        Play.TapDrawn("SubmitPopUp/ok");
        Play.Go("frames 3");
        Play.TapDrawn("Add/x");
        // After the failure the game-over leader falls back to "Not Found" with score 00.
        Assert.True(Shows("Name : Not Found") && Shows("Score : 00"));
    }
}
