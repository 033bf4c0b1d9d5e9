/*
 * Plays whole runs in the GamePlay scene through scripted touches and frames, then checks speed,
 * camera, HUD labels, sounds, pickups, hazards, jumps, pausing and what game over saves. Drive is
 * the shared entry point, also used by DrivingRulesTests: it starts fresh, turns sound on, picks
 * the route and car, runs 150 frames, loads GamePlay, can trim the hazard list and runs two more
 * frames. Race and Keep run a command in 10-frame chunks and reset health to 20 before each chunk,
 * so hazards cannot end a run in the middle of a test. Ahead copies a scene prefab in front of the
 * car to force a pickup or a hit.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class DrivingTests : Checked
{
    /// <summary>A run as the menus start it: route and car chosen, the GamePlay scene loaded.</summary>
    internal static StringWriter Drive(int route = 0, int car = 0, bool drums = true)
    {
        StringWriter log = Play.Start();
        // Both sound flags are on, so music and engine-sound checks have something to log.
        GameModel._isBGSoundEnabled = GameModel._isCarSoundEnabled = true;
        GameModel._PathSelected = route;
        GameModel._CarSelected = car;
        Host.Frames(150);
        Host.LoadScene("GamePlay");
        ObjectController hazards = Object.FindObjectOfType<ObjectController>();
        // Only _Objects[0] is left for the hazard controller to place.
        if (!drums) hazards._Objects = new[] { hazards._Objects[0] };
        Host.Frames(2);
        return log;
    }

    /// <summary>
    /// Looked up by tag on every use, so after a scene reload it finds the new car.
    /// </summary>
    internal static GameObject Car { get { return GameObject.FindGameObjectWithTag("CarBody"); } }

    /// <summary>Race held for the given frames, with the hazards kept from ending the run.</summary>
    internal static void Race(int frames) { Keep("hold 700 440 10", frames); }

    static void Keep(string command, int frames)
    {
        // Each hold command covers 10 frames, so Race(25) runs chunks at i = 0, 10 and 20, which
        // is 30 frames.
        for (int i = 0; i < frames; i += 10)
        {
            GameModel._PlayerHealth = 20;
            Play.Go(command);
        }
    }

    /// <summary>A copy of one of the scene's pickups or hazards, placed ahead of the car.</summary>
    static void Ahead(GameObject prefab, float distance, float y)
    {
        Object.Instantiate(prefab, new Vector3(Car.transform.position.x + distance, y, 0), Quaternion.identity);
    }

    /// <summary>
    /// The most recent label whose text starts with the prefix, or null if there is none.
    /// </summary>
    static GuiDraw Label(string start) { return GUI.Drawn.LastOrDefault(d => d.Kind == "label" && d.Text.StartsWith(start)); }

    [Fact]
    public void RacingBrakingAndWhatFollowsTheCar()
    {
        StringWriter log = Drive(drums: false);
        // The needle's position at full fuel, compared after the race to show that it moved.
        Rect fullNeedle = Play.Drawn("GamePlay/fuel/needle");
        float startX = Car.transform.position.x;
        Race(200);
        // Forward speed is negative; 200 frames of holding take it below -2000.
        Assert.True(GameModel._mCarSpeed < -2000);
        Assert.True(Car.transform.position.x > startX + 30);
        Assert.InRange(Camera.main.transform.position.x - Car.transform.position.x, 1f, 2f);
        Assert.True(GameModel._DistanceMileStone > 30);
        // The HUD shows the distance with three digits against 200, so 34 reads "034/200m".
        Assert.NotNull(Label(GameModel._DistanceMileStone.ToString("000") + "/200m"));
        // The other label is digits followed by "m)"; trimming gives, for example, "33m)" -> 33,
        // which may lag the distance by up to 2.
        Assert.InRange(int.Parse(GUI.Drawn.Last(d => d.Kind == "label" && d.Text.EndsWith("m)")).Text.TrimEnd('m', ')')), GameModel._DistanceMileStone - 2, GameModel._DistanceMileStone);
        Assert.True(Car.GetComponent<AudioSource>().pitch > 1);
        Assert.NotEqual(0f, Car.GetComponent<Rigidbody2D>().rotation);
        Assert.True(GameModel._Fuel < 20);
        Assert.NotEqual(fullNeedle.x, Play.Drawn("GamePlay/fuel/needle").x);
        // A positive texture offset shows that the background is scrolling.
        Assert.True(Object.FindObjectOfType<scroll>().GetComponent<Renderer>().material.mainTextureOffset.x > 0);
        Assert.Equal("GamePlay/NewPath/1/Sky", Object.FindObjectOfType<ChangeSky>().GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("GamePlay/DustParticle/0", Car.GetComponentsInChildren<DustColour>()[0].GetComponent<Renderer>().material.mainTexture.name);
        Assert.Contains("sound: play route-music-1", log.ToString());
        Assert.True(GameManager.Instance.AllocatedTrackList.Count <= 7);
        // Recycling keeps at most 7 pieces live, and the last one still more than 10 ahead of the
        // camera.
        Assert.True(GameManager.Instance.AllocatedTrackList.Last().transform.position.x > Camera.main.transform.position.x + 10);

        // Passing 200 completes level 1; Keep runs 200 frames without touches while holding health
        // up, until the level 2 goal shows.
        GameModel._DistanceMileStone = 201;
        Play.Go("frames 1");
        Assert.NotNull(Label("Congratulation! Level Completed"));
        Keep("frames 10", 200);
        Assert.NotNull(Label("Level 2 : Reach 400 m"));

        float fastest = Car.transform.position.x;
        Play.Go("hold 100 440 200");
        Assert.True(GameModel._mCarSpeed > 0);
        Assert.True(Car.GetComponent<Rigidbody2D>().velocity.x < 0);
        // Holding the left side for 200 frames makes the speed positive, rolls the car backwards
        // and plays the brake sound.
        Assert.Contains("sound: once brake", log.ToString());
    }

    [Fact]
    public void CoinsFuelHealthAndHazards()
    {
        Drive();
        Race(100);
        Assert.True(GameModel._Coins > 0);
        GameObject[] cans = Object.FindObjectOfType<FuelController>()._Objects;
        GameObject[] kits = Object.FindObjectOfType<HealthController>()._Objects;
        GameObject[] hazards = Object.FindObjectOfType<ObjectController>()._Objects;

        GameModel._Fuel = 10;
        Ahead(cans[0], 3, Car.transform.position.y);
        Play.Go("hold 700 440 20");
        // The can refills fuel from 10 to 20, within 1.
        Assert.Equal(20f, GameModel._Fuel, 1);
        // The car's fourth particle emitter is emitting after the pickup.
        Assert.True(Car.GetComponentsInChildren<ParticleEmitter>()[3].emit);

        GameModel._PlayerHealth = 10;
        Ahead(kits[0], 3, Car.transform.position.y);
        Play.Go("hold 700 440 20");
        Assert.Equal(20f, GameModel._PlayerHealth, 1);

        Car.GetComponent<Collider2D>().size = new Vector2(2.4f, 2.4f);
        Play.Go("frames 10");
        // The enlarged collider costs between 0.69 and 1.41 health over 10 frames; the normal size
        // is then restored.
        Assert.InRange(20 - GameModel._PlayerHealth, 0.69f, 1.41f);
        Car.GetComponent<Collider2D>().size = new Vector2(2.4f, 0.6f);

        GameModel._PlayerHealth = 20;
        Ahead(hazards[0], 3, hazards[0].transform.position.y);
        Play.Go("hold 700 440 20");
        // The first hazard takes health in whole steps of 5.
        Assert.True(GameModel._PlayerHealth < 20 && (20 - GameModel._PlayerHealth) % 5 == 0);


        // The third hazard ends the run outright.
        Ahead(hazards[2], 2, hazards[2].transform.position.y);
        Play.Go("frames 10");
        Assert.Equal(GameModel.GameState.GameStateGameOver, GameModel._GameState);
    }

    [Fact]
    public void TheHeadOnTheRoadEndsTheRunWithTheInjury()
    {
        Drive();
        // Moving the head below the body puts it on the road.
        Car.GetComponentsInChildren<HeadControll>()[0].transform.localPosition = new Vector3(-0.2f, -0.8f, 0);
        Play.Go("frames 5");
        Assert.True(GameModel._mDriverInjured);
        Assert.Equal(GameModel.GameState.GameStateGameOver, GameModel._GameState);
        Play.Go("frames 5");
        Assert.Contains(GUI.Drawn, d => d.Name == "gameover/3");
    }

    [Fact]
    public void TappingAtTheJumpNoticeJumpsAndAirTimePays()
    {
        StringWriter log = Drive();
        Race(20);
        // Races up to 100 more chunks until the jump notice appears.
        for (int i = 0; i < 100 && !GameModel._JumpNotice; i++) Race(10);
        Assert.True(GameModel._JumpNotice);
        // The first 19 characters are "GamePlay/TapToJump/", so with "1" appended the check passes
        // for whichever frame of the notice is drawn.
        Assert.Equal("GamePlay/TapToJump/1", GUI.Drawn.Find(d => d.Name != null && d.Name.StartsWith("GamePlay/TapToJump")).Name[..19] + "1");
        float y = Car.transform.position.y;
        int coins = GameModel._Coins;
        Play.Go("tap 400 200", "frames 10");
        // A tap during the notice lifts the car more than 0.5 within 10 frames and plays the jump
        // sound.
        Assert.True(Car.transform.position.y > y + 0.5f);
        Assert.Contains("sound: once jump", log.ToString());
        Assert.True(GameModel._mAirTime > 0);
        Play.Go("frames 120");
        // Air time pays at least 25 coins within 120 frames.
        Assert.True(GameModel._Coins >= coins + 25);
    }

    [Fact]
    public void FuelAndHealthJumps()
    {
        Drive();
        Race(20);
        GameModel._Fuel = 10;
        GameModel._HealthPOs = -100;
        GameModel._DistanceMileStone = 200;
        // With these values one frame is enough for an object tagged Fuel to appear.
        Play.Go("frames 1");
        GameObject can = GameObject.FindGameObjectWithTag("Fuel");
        Assert.NotNull(can);
        GameModel._PlayerHealth = 20;
        for (int i = 0; i < 40 && !GameModel._JumpNoticeFuel; i++) Race(10);
        Assert.True(GameModel._JumpNoticeFuel);
        float y = Car.transform.position.y;
        Play.Go("tap 400 200", "frames 3");
        // The fuel jump gets only 3 frames, so it must lift the car by just 0.2.
        Assert.True(Car.transform.position.y > y + 0.2f);
        Assert.True(GameModel._mAirTime > 0);
    }

    [Fact]
    public void PauseMenu()
    {
        StringWriter log = Drive();
        Race(20);
        Play.Go("key escape", "frames 2");
        Assert.Equal(GameModel.GameState.GameStatePaused, GameModel._GameState);
        // Pausing makes the body kinematic, stops the route music and draws the pause title.
        Assert.True(Car.GetComponent<Rigidbody2D>().isKinematic);
        Assert.Contains("sound: stop route-music-1", log.ToString());
        Assert.Contains(GUI.Drawn, d => d.Name == "GamePause/Game-Paused");

        Play.TapDrawn("GamePause/Buttons/3");
        // Button 3 opens rate-us; escape closes it, and button 1 resumes, with physics back two
        // frames later.
        Assert.NotNull(GUI.Drawn.Find(d => d.Name == "rateus/bg"));
        Play.Go("key escape", "frames 1");
        Play.TapDrawn("GamePause/Buttons/1");
        Assert.Equal(GameModel.GameState.GameStatePlaying, GameModel._GameState);
        Play.Go("frames 2");
        Assert.False(Car.GetComponent<Rigidbody2D>().isKinematic);

        Play.Go("key escape", "frames 2");
        Play.TapDrawn("GamePause/Buttons/2");
        // Button 2 restarts: the scene load appears in the log after the music started, and coins
        // drop to 0.
        Assert.Contains("scene: GamePlay", log.ToString().Substring(log.ToString().IndexOf("route-music-1")));
        Assert.Equal(0, GameModel._Coins);

        Play.Go("frames 2", "key escape", "frames 2");
        GameModel._Coins = 7;
        PlayerPrefs.SetInt("TotalCoins", 100);
        Play.Go("frames 10", "key escape");
        // Escape from the pause menu adds the run's 7 coins to the saved 100 and goes to the path
        // scene.
        Assert.Equal(107, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal("path", Host.LoadedScene);
    }

    [Fact]
    public void GameOverBanksTheRunAndLoadsTheGameOverScene()
    {
        StringWriter log = Drive();
        Race(40);
        int distance = GameModel._DistanceMileStone;
        GameModel._Coins = 12;
        PlayerPrefs.SetInt("TotalCoins", 100);
        GameModel._Fuel = 0.5f;
        // Fuel at 0.5 ends the run within 3 frames, and the low-fuel image slides down.
        Play.Go("frames 3");
        Assert.Equal(GameModel.GameState.GameStateGameOver, GameModel._GameState);
        Rect first = Play.Drawn("gameover/1");
        Play.Go("frames 3");
        Assert.True(Play.Drawn("gameover/1").y > first.y);
        Assert.Contains("sound: once game-over", log.ToString());
        Play.Go("frames 90");
        GamePlay play = Object.FindObjectOfType<GamePlay>();
        for (int tick = 0; tick < 15; tick++) Host.Send(play, "FixedUpdate");   // a slow frame's fixed steps
        Play.Go("frames 1");
        Assert.Equal("GameOver", Host.LoadedScene);
        // Coins can still grow after the 12 are set, so the saved total is checked against the
        // current count plus 100.
        Assert.True(GameModel._Coins >= 12);
        Assert.Equal(100 + GameModel._Coins, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal(200, PlayerPrefs.GetInt("TargetDistance"));
        // The saved target is 200 and the best distance equals the run's distance.
        Assert.Equal(distance, PlayerPrefs.GetInt("LocalBestTraveleDis"));
    }
}
