/*
 * Pins down the numeric rules of a run: motor speed steps, the camera's lead and height, road
 * spacing and recycling, the loop piece's colliders, route scenery, distance counting and which
 * game-over image is chosen. Each test begins with DrivingTests.Drive, which leaves the GamePlay
 * scene loaded with the chosen route and car. Many tests pass drums: false so that only the first
 * hazard prefab remains. Several make the car body kinematic and then move it by hand, so physics
 * cannot shift it between frames.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DrivingRulesTests : Checked
{
    static GameObject Car { get { return DrivingTests.Car; } }

    [Fact]
    public void TheMotorRampsBy04AStepThenCoastsBackToRest()
    {
        DrivingTests.Drive(drums: false);
        float[] speeds = new float[4];
        for (int i = 0; i < 4; i++)
        {
            // One touch on the right side: Began on the first frame, Stationary on the next two,
            // Ended on the fourth.
            Input.SetTouch(700, 440, i == 0 ? TouchPhase.Began : i == 3 ? TouchPhase.Ended : TouchPhase.Stationary);
            Host.Frame();
            speeds[i] = GameModel._mCarSpeed;
        }
        // The speeds are 1, 3 and 6 times -11.2, so each frame adds 11.2 more than the frame
        // before; on release, -67.2 rises to -51.2 and then coasts to 0 within 5 frames.
        Assert.Equal(-11.2f, speeds[0], 0.1f);
        Assert.Equal(-33.6f, speeds[1], 0.1f);
        Assert.Equal(-67.2f, speeds[2], 0.1f);
        Assert.Equal(-51.2f, speeds[3], 0.2f);
        Host.Frames(5);
        Assert.Equal(0f, GameModel._mCarSpeed);
        Play.Go("hold 100 440 3", "frames 1");
        // Holding the left side mirrors the ramp, giving +33.6 after 3 frames, and the frame after
        // release takes 4 off.
        Assert.Equal(33.6f - 4f, GameModel._mCarSpeed, 0.2f);
        Host.Frames(20);
        Assert.Equal(0f, GameModel._mCarSpeed);
    }

    [Fact]
    public void TheCameraLeadsByCarAndKeepsItsHeightBelowTheRouteFloor()
    {
        DrivingTests.Drive(route: 3, car: 4);
        Transform camera = Camera.main.transform;
        Assert.Equal(Car.transform.position.y, camera.position.y, 0.05f);
        // On route 3 with car 4 the camera matches the car's height and leads it by 2.2.
        Assert.Equal(Car.transform.position.x + 2.2f, camera.position.x, 0.05f);
        Car.GetComponent<Rigidbody2D>().isKinematic = true;
        Car.transform.position = new Vector3(Car.transform.position.x, -0.6f, 0);
        Host.Frame();
        Assert.Equal(-0.6f, camera.position.y, 0.01f);
        Car.transform.position = new Vector3(Car.transform.position.x, -0.7f, 0);
        Host.Frame();
        // The camera follows the car down to -0.6 but stays there when the car drops to -0.7.
        Assert.Equal(-0.6f, camera.position.y, 0.01f);

        DrivingTests.Drive(route: 0, car: 1);
        Host.Frame();
        Assert.Equal(0f, Camera.main.transform.position.y);
        Assert.Equal(Car.transform.position.x + 1.6f, Camera.main.transform.position.x, 0.05f);
        Car.GetComponent<Rigidbody2D>().isKinematic = true;
        Car.transform.position = new Vector3(Car.transform.position.x, 1f, 0);
        Host.Frame();
        // On route 0 with car 1 the lead is 1.6, and a car at y 1 puts the camera at 0.4.
        Assert.Equal(0.4f, Camera.main.transform.position.y, 0.01f);
    }

    [Fact]
    public void TheRoadComesTenApartWithTheLastTemplateEveryEleventhSegment()
    {
        DrivingTests.Drive(drums: false);
        var road = Object.FindObjectOfType<TrackCollection>();
        var live = GameManager.Instance.AllocatedTrackList;
        // The first five pieces sit 10 apart from 0 to 40.
        Assert.Equal(new float[] { 0, 10, 20, 30, 40 }, live.Select(t => (float)System.Math.Round(t.transform.position.x, 2)));
        while (Object.FindObjectOfType<GameManager>().AllocatedTrackList.Count < 7) road.RecycleTrack();
        // After these recycles the live list stays at 7, and the newest piece is Road8, 8.4 past
        // its neighbour; the next piece lands 7 past it.
        for (int call = 8; call <= 11; call++) road.RecycleTrack();
        Assert.Equal(7, live.Count);
        Assert.Equal("Road8", live[live.Count - 1].name);
        Assert.Equal(8.4f, live[live.Count - 1].transform.position.x - live[live.Count - 2].transform.position.x, 2);
        road.RecycleTrack();
        Assert.Equal(7f, live[live.Count - 1].transform.position.x - live[live.Count - 2].transform.position.x, 2);

        DrivingTests.Drive(route: 8, drums: false);
        Assert.Equal(new float[] { 0, 10, 20, 30, 40 }, GameManager.Instance.AllocatedTrackList.Select(t => (float)System.Math.Round(t.transform.position.x, 2)));
    }

    [Fact]
    public void GapCorrectedPiecesReachTheirNeighbours()
    {
        DrivingTests.Drive(route: 1, drums: false);
        var road = Object.FindObjectOfType<TrackCollection>();
        var live = GameManager.Instance.AllocatedTrackList;
        for (int call = 0; call < 60; call++)
        {
            road.RecycleTrack();
            Transform before = live[live.Count - 2].transform, after = live[live.Count - 1].transform;
            float reach = (before.GetComponent<Collider2D>().size.x + after.GetComponent<Collider2D>().size.x) / 2;
            // Centres may be at most half the sum of the two collider widths apart, so the pieces
            // touch or overlap; widths 10 and 8 allow 9, plus 0.01 of float slack.
            Assert.True(after.position.x - before.position.x <= reach + 0.01f, before.name + " to " + after.name);
        }
    }

    [Fact]
    public void TheLoopPieceSwitchesItsPathCollidersAsTheCarPassesOverIt()
    {
        DrivingTests.Drive(route: 8, drums: false);
        RightCircle loop = null;
        // Race 10 frames at a time, up to 50 times, until a loop piece sits more than 10 units
        // ahead of the car.
        for (int i = 0; loop == null && i < 50; i++)
        {
            DrivingTests.Race(10);
            loop = GameManager.Instance.AllocatedTrackList.Select(t => t.GetComponent<RightCircle>()).FirstOrDefault(c => c != null && c.transform.position.x > Car.transform.position.x + 10);
        }
        Assert.NotNull(loop);
        // Ahead of the car the loop's second path collider is a trigger; once the car is 15 past
        // the loop, both are solid and the car is above the road top.
        Assert.True(loop._PathCollider2.isTrigger);
        while (Car.transform.position.x < loop.transform.position.x + 15) DrivingTests.Race(10);
        Assert.False(loop._PathCollider2.isTrigger);
        Assert.False(loop._PathCollider1.isTrigger);
        Assert.True(Car.transform.position.y > Scenes.RoadTop);
    }

    [Fact]
    public void Routes7And10PlaceTheirOwnScenery()
    {
        DrivingTests.Drive(route: 6, drums: false);
        // Routes 6 and 9 each draw middleobj 2, and route 0 has no MiddelObjectsContoller at all.
        Assert.Contains(GUI.Drawn, d => d.Text == "middleobj 2");
        DrivingTests.Drive(route: 9, drums: false);
        Assert.Contains(GUI.Drawn, d => d.Text == "middleobj 2");
        DrivingTests.Drive(route: 0, drums: false);
        Assert.Null(Object.FindObjectOfType<MiddelObjectsContoller>());
    }

    [Fact]
    public void DistanceCountsWholeUnitsForwardAndBackwardSteps()
    {
        DrivingTests.Drive(drums: false);
        Car.GetComponent<Rigidbody2D>().isKinematic = true;
        Transform camera = Camera.main.transform;
        Car.transform.position = new Vector3(3.5f, Car.transform.position.y, 0);
        Host.Frames(2);
        // With the car at 3.5 the camera sits at 5.5 and the distance reads 5; moving to 4.1 makes
        // it 6.
        Assert.Equal(5.5f, camera.position.x);
        Assert.Equal(5, GameModel._DistanceMileStone);
        Car.transform.position = new Vector3(4.1f, Car.transform.position.y, 0);
        Host.Frames(2);
        Assert.Equal(6, GameModel._DistanceMileStone);
        Car.transform.position = new Vector3(1.9f, Car.transform.position.y, 0);
        Host.Frames(2);
        Assert.Equal(6, GameModel._DistanceMileStone);
        // Going back to 1.9 keeps the forward distance at 6, counts the backward milestone as 2
        // and stops the background moving.
        Assert.Equal(2, GameModel._BackDistanceMileStone);
        Assert.False(GameModel.mMoveBg);
    }

    [Theory]
    [InlineData(false, 20f, 0f, "gameover/2")]
    [InlineData(false, 1.05f, 0f, "gameover/1")]
    [InlineData(true, 0.5f, 20f, "gameover/3")]
    public void TheGameOverReasonPutsInjuryThenLowFuelFirst(bool injured, float fuel, float health, string image)
    {
        DrivingTests.Drive(drums: false);
        GameModel._mDriverInjured = injured;
        GameModel._Fuel = fuel;
        GameModel._PlayerHealth = health;
        // With health at 20, nothing else would end the injured run, so the state is set here.
        if (injured) GameModel._GameState = GameModel.GameState.GameStateGameOver;
        Host.Frames(3);
        Assert.Equal(GameModel.GameState.GameStateGameOver, GameModel._GameState);
        Assert.Contains(GUI.Drawn, d => d.Name == image);
    }
}
