/*
 * Drives the ad screens through scripted frames, taps and keys, then checks what is drawn, which
 * URLs the output log shows as opened and which scene follows. AdScene starts a fresh run and sets
 * InitializeAddHandler.addFetchingCount before the 152 frames after which the splash must have
 * handed over to WrapperAdd. The tests pick the ad case through that count and then read
 * Host.LoadedScene, GUI.Drawn and the log. Screen size is shared static state, so the orientation
 * test puts 800x480 back in a finally block.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class AdTests : Online
{
    const string Server = "http://www.meltevo.mobi";

    /// <summary>
    /// True when any entry in GUI.Drawn has this name; the tests pass both asset paths and image
    /// URLs to it, since fetched images are drawn under their URL.
    /// </summary>
    static bool Drew(string name) { return GUI.Drawn.Any(d => d.Name == name); }

    /// <summary>The between-screens ad as the splash hands over to it, with the given fetch count.</summary>
    static StringWriter AdScene(int count)
    {
        StringWriter log = Play.Start();
        // Set before the frames run, so the count is in place by the time WrapperAdd loads.
        InitializeAddHandler.addFetchingCount = count;
        Play.Go("frames 152");
        // Every caller stops here if the splash has not handed over to the ad scene.
        Assert.Equal("WrapperAdd", Host.LoadedScene);
        return log;
    }

    [Fact]
    public void TheBetweenScreensAdShowsThenGoesOnToTheMenu()
    {
        StringWriter log = AdScene(0);
        Play.Go("frames 1");
        // The first frame shows only the progress image; the next frame shows the fetched banner
        // with its buy and skip buttons.
        Assert.True(Drew("Progress/1"));
        Play.Go("frames 1");
        Assert.True(Drew(Server + "/ads/large.png") && Drew("Add/buy") && Drew("Add/skip"));
        Play.Go("tap 400 240", "frames 60");
        // The trailing NewLine makes the logged URL end exactly at "large", so a longer click URL
        // would not pass.
        Assert.Contains("open url: " + Server + "/click/large" + System.Environment.NewLine, log.ToString());
        Assert.Equal("MainMenu", Host.LoadedScene);

        log = AdScene(3);
        Play.Go("frames 2");
        Play.TapDrawn("Add/buy");
        // Buy opens the store page, whose query carries the app id, client, platform and ad
        // status.
        Assert.Contains("open url: http://www.meltevo.mobi/buyapps/buyapps.aspx?id=jumpinghillclimb&client=0&platform=windows&adsstatus=0", log.ToString());
        Play.Go("frames 60");
        Assert.Equal("MainMenu", Host.LoadedScene);

        AdScene(3);
        Play.Go("frames 2");
        Play.TapDrawn("Add/skip");
        Play.Go("frames 60");
        Assert.Equal("MainMenu", Host.LoadedScene);

        AdScene(3);
        // Escape on the ad leaves for MainMenu just as skip does.
        Play.Go("frames 2", "key escape", "frames 60");
        Assert.Equal("MainMenu", Host.LoadedScene);

        log = Play.Start();
        InitializeAddHandler._Screen = "";
        Host.LoadScene("WrapperAdd");
        // With _Screen emptied and WrapperAdd loaded directly, escape quits the application
        // instead of going to the menu.
        Play.Go("frames 2", "key escape", "frames 5");
        Assert.True(Host.QuitRequested);
    }

    [Theory]
    [InlineData(1, "open url: tel://5550100")]
    [InlineData(6, "open url: sms:5550100")]
    [InlineData(3, "open url: " + Server + "/click/large")]
    public void ABannerTapOpensItsClickUrlByItsEnding(int count, string opened)
    {
        StringWriter log = AdScene(count);
        Play.Go("frames 3", "tap 400 240");
        Assert.Contains(opened, log.ToString());
    }

    [Fact]
    public void AGifAdShowsItsFramesAndABrokenOneFallsBackToTheDefault()
    {
        AdScene(1);
        Play.Go("frames 6");
        // The stub decoder names frames url#index; either of the first two frames is accepted,
        // because which one is current after 6 frames depends on the decoded delays.
        Assert.True(Drew(Server + "/ads/large.gif#0") || Drew(Server + "/ads/large.gif#1"));
        AdScene(2);
        Play.Go("frames 6");
        // Count 2 gives a GIF that yields no usable frames, so the default Add/baner image is
        // drawn instead.
        Assert.True(Drew("Add/baner"));
    }

    [Fact]
    public void TheBannerSizeFollowsTheOrientation()
    {
        AdScene(0);
        Play.Go("frames 2");
        // On 800x480 the banner fills the height: 768 wide, centred with (800 - 768) / 2 = 16
        // pixels each side.
        Assert.Equal("(16,0 768x480)", GUI.Drawn.Single(d => d.Name == Server + "/ads/large.png").Rect.ToString());
        try
        {
            Screen.width = 480;
            Screen.height = 800;
            AdScene(0);
            Play.Go("frames 2");
            // In portrait 480x800 it fits the width while keeping the 768:480 aspect, so it is
            // 480x300, centred at y = (800 - 300) / 2 = 250.
            Assert.Equal("(0,250 480x300)", GUI.Drawn.Single(d => d.Name == Server + "/ads/large.png").Rect.ToString());
        }
        finally
        {
            Screen.width = 800;
            Screen.height = 480;
        }
    }

    /// <summary>The game-over screen, its frame ad up.</summary>
    static StringWriter GameOver(int count)
    {
        // Play.ToGameOver receives the count setting as a callback.
        return Play.ToGameOver(() => InitializeAddHandler.addFetchingCount = count);
    }

    [Fact]
    public void TheFrameAdOnGameOver()
    {
        StringWriter log = GameOver(0);
        Play.Go("frames 1");
        // The frame ad first shows its frame, the default banner and the close X; two frames later
        // the image fetched from ads.example replaces the default.
        Assert.True(Drew("Add/framelandscape") && Drew("Add/baner") && Drew("Add/x"));
        Play.Go("frames 2");
        Assert.True(Drew("http://ads.example/ads/large.png"));
        Play.Go("tap 400 240");
        Assert.Contains("open url: http://ads.example/click/large" + System.Environment.NewLine, log.ToString());
        // Kept so the end of the test can show that this texture is gone and a new one was
        // fetched.
        Texture2D shown = AddFullFrame.TextureFrameBanner;
        Play.TapDrawn("Add/x");
        Assert.Contains("count=1", log.ToString());
        Assert.True(Drew("gameover/Background"));
        InitializeAddHandler.addFetchingCount = 6;
        Play.Go("frames 610");
        // The earlier texture now compares equal to null while TextureFrameBanner holds a texture
        // again, fetched with count 6.
        Assert.True(shown == null && AddFullFrame.TextureFrameBanner != null);

        GameOver(3);
        // Escape closes the frame ad and leaves the game-over background.
        Play.Go("frames 2", "key escape", "frames 1");
        Assert.True(Drew("gameover/Background"));
        Assert.False(Drew("Add/framelandscape"));
    }

    [Fact]
    public void TheGoogleInterstitialOnGameOverClosesBackToTheScreen()
    {
        StringWriter log = Play.Start();
        InitializeAddHandler._isAddRequestFromGoogle = true;
        Play.Go("frames 152", "frames 60");
        Assert.Equal("MainMenu", Host.LoadedScene);
        Assert.True(InitializeAddHandler._GoogleIntertitalFullAd._isGoogleInterstitialLoaded);
        // The game-over state is set and the scene loaded directly instead of driving a run.
        GameModel._GameState = GameModel.GameState.GameStateGameOver;
        Host.LoadScene("GameOver");
        Play.Go("frames 3");
        Assert.Contains("log: google interstitial ca-app-pub-0000000000000000/0000000001: shown", log.ToString());
        Assert.Contains("log: google interstitial ca-app-pub-0000000000000000/0000000001: closed", log.ToString());
        Assert.False(Object.FindObjectOfType<AddFullFrame>().isSHowingFrameAdd);
        // After the interstitial is shown and closed, the frame ad stays off and an interstitial
        // is loaded again.
        Assert.True(InitializeAddHandler._GoogleIntertitalFullAd._isGoogleInterstitialLoaded);
        Assert.True(Drew("gameover/Background"));
        Assert.Contains("log: google banner Top ca-app-pub-0000000000000000/0000000000: shown", log.ToString());
        Play.TapDrawn("gameover/Buttons/Replay");
        // Leaving through Replay hides the top banner.
        Assert.Contains("log: google banner Top ca-app-pub-0000000000000000/0000000000: hidden", log.ToString());
    }

    [Fact]
    public void TheOwnServerBannerShowsSwapsTapsAndComesBackFromPause()
    {
        StringWriter log = Play.ToMenu();
        GuiDraw banner = GUI.Drawn.Single(d => d.Name == Server + "/ads/banner.png");
        // The menu banner is 400x80, centred at x = (800 - 400) / 2 = 200; the taps at 400,40 hit
        // its middle.
        Assert.Equal("(200,0 400x80)", banner.Rect.ToString());
        Play.Tap(400, 40);
        Play.Tap(400, 40);
        // Split gives one piece more than the number of matches, so Length 2 means two taps opened
        // the URL only once.
        Assert.Equal(2, log.ToString().Split("open url: " + Server + "/click/banner1" + System.Environment.NewLine).Length);
        Play.Go("frames 500");
        // After 500 frames the banner has been swapped for the GIF, whose tap opens banner2.
        Assert.True(Drew(Server + "/ads/banner.gif#0") || Drew(Server + "/ads/banner.gif#1"));
        Play.Go("tap 400 40");
        Assert.Contains("open url: " + Server + "/click/banner2", log.ToString());
        Play.Go("pause", "resume");
        // After pause and resume the default Add/banner image is drawn again.
        Assert.True(Drew("Add/banner"));
        Play.TapDrawn("Mainmenu/Buttons/4");
        Assert.False(Drew("Add/banner"));
    }

    [Fact]
    public void TheExitPromotionShowsTheFetchedAdInFrames()
    {
        StringWriter log = Play.ToMenu();
        Play.Go("frames 10", "key escape", "frames 1");
        Assert.True(Drew("http://meltevo.mobi/ads/exit.png"));
        // The exit promotion reacts to taps on its left half and its right half with two different
        // click URLs.
        Play.Go("tap 200 240", "tap 600 240");
        Assert.Contains("open url: http://meltevo.mobi/click/exit1", log.ToString());
        Assert.Contains("open url: http://meltevo.mobi/click/exit2", log.ToString());
        Play.Go("key escape");
        Assert.True(Drew("Closing"));
        Play.Go("frames 60");
        // A second escape shows the Closing screen, and the application quits 60 frames later.
        Assert.True(Host.QuitRequested);
    }
}
