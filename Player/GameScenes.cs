/*
 * The GamePlay scene and its prefabs: ten cars, 93 road segments (ten routes' slices), coins,
 * fuel cans, health kits, obstacles and the route's scenery. Sizes are in world units: a road
 * segment is 10 long (longer where TrackCollection leaves room for it) with its top at y = -1, a
 * car stands on it with its wheels.
 */
using UnityEngine;

public static partial class Scenes
{
    /// <summary>Where each route's slice of road prefabs starts, and its first gap (TrackCollection).</summary>
    static readonly int[] RouteStart = { 0, 10, 20, 29, 37, 47, 55, 64, 74, 84 };
    static readonly float[] RouteFirstGap = { 26.2f, -62.05f, -3.5f, 58.8f, 18.5f, 18.5f, 4.7f, -2.9f, -47.3f + 6.8f, 55.25f };
    static readonly int[] RouteEnd = { 9, 20, 29, 37, 47, 55, 64, 74, 83, 93 };
    /// <summary>
    /// The length of templates Length-2 and Length-3 by GameModel._PathSelected. Where RecycleTrack
    /// adds a gap before and after such a template, its centre stands 10 plus that gap from each
    /// neighbour's (10 plus both gaps when two follow each other), so it reaches 5 plus the larger
    /// gap each way.
    /// </summary>
    static readonly float[] SecondLastLength = { 10, 20.08f, 10, 20.4f, 20, 10, 10, 19.8f, 19.8f, 20.1f };
    static readonly float[] ThirdLastLength = { 10, 20.08f, 10, 10, 20, 10, 10, 19.8f, 10, 10 };
    public const float RoadTop = -1f;

    static GameObject Box(string name, string tag, float x, float y, float width, float height, params System.Type[] components)
    {
        GameObject g = Make(name, tag, components);
        g.transform.position = new Vector3(x, y, 0);
        Collider2D box = g.GetComponent<Collider2D>() ?? g.AddComponent<Collider2D>();
        box.size = new Vector2(width, height);
        return g;
    }

    static GameObject Child(GameObject g, Transform parent, float x, float y)
    {
        g.transform.SetParent(parent);
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    static GameObject Car(int index)
    {
        GameObject body = Box("Car" + (index + 1), "CarBody", 0, RoadTop + 0.9f, 2.4f, 0.6f,
            typeof(Rigidbody2D), typeof(Collider2D), typeof(WheelJoint2D), typeof(WheelJoint2D), typeof(AudioSource),
            typeof(CarMovement1), typeof(CarSound), typeof(Jump));
        body.GetComponent<AudioSource>().clip = Clip("engine-" + (index + 1));
        CarMovement1 movement = body.GetComponent<CarMovement1>();
        movement.centerOfMass = Child(new GameObject("CenterOfMass"), body.transform, 0, -0.2f).transform;
        movement.rearWheel = Child(Box("RearWheel", "Wheel", 0, 0, 1, 1, typeof(Rigidbody2D), typeof(WheelJump)), body.transform, -0.8f, -0.4f).transform;
        movement.frontWheel = Child(Box("FrontWheel", "Wheel", 0, 0, 1, 1, typeof(Rigidbody2D), typeof(WheelJump)), body.transform, 0.8f, -0.4f).transform;
        GameObject head = Child(Box("Head", null, 0, 0, 0.4f, 0.4f, typeof(Rigidbody2D), typeof(HeadControll)), body.transform, -0.2f, 0.6f);
        head.GetComponent<HeadControll>().centerOfMass = Child(new GameObject("HeadCenter"), head.transform, 0, 0).transform;
        string[] emitters = { "Smoke1", "Smoke2", "Smoke3", "Sparkle1", "Sparkle2", "Dust" };
        for (int i = 0; i < emitters.Length; i++)
        {
            GameObject e = Child(Make(emitters[i], null, typeof(ParticleEmitter)), body.transform, -1.2f, -0.5f);
            if (i >= emitters.Length - 2)
            {
                e.AddComponent<Renderer>();
                e.AddComponent<DustColour>();
            }
        }
        return body;
    }

    static GameObject Pickup(string name, string tag, System.Type script, float y)
    {
        GameObject g = Box(name, tag, 0, y, 0.6f, 0.8f, typeof(Rigidbody2D), typeof(AudioSource), script);
        g.GetComponent<AudioSource>().clip = Clip(name.ToLowerInvariant());
        return g;
    }

    static GameObject Obstacle(string name, System.Type script)
    {
        GameObject g = Box(name, "Enemey", 0, RoadTop + 0.21f, 0.8f, 0.4f, typeof(Rigidbody2D), typeof(AudioSource), script);
        g.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePosition;
        Set(g.GetComponent(script.Name), "_Sound", Clip("hit"));
        return g;
    }

    /// <summary>A script that places copies of its objects ahead of the camera.</summary>
    static void Spawner(string name, System.Type script, GameObject[] objects, Transform camera)
    {
        Component spawner = Make(name, null, script).GetComponent(script.Name);
        Set(spawner, "_Objects", objects);
        Set(spawner, "_CameraTransForm", camera);
    }

    /// <summary>
    /// Route 9's loop piece, the template 2 that TrackCollection forces there: the two halves of
    /// the loop's path, above the road, which LeftCircle and RightCircle switch between solid and
    /// trigger. The piece's own road stays solid.
    /// </summary>
    static void Loop(GameObject road)
    {
        Collider2D up = Child(Box("LoopPath1", "Path", 0, 0, 5, 1), road.transform, -2.5f, 6).GetComponent<Collider2D>();
        Collider2D down = Child(Box("LoopPath2", "Path", 0, 0, 5, 1), road.transform, 2.5f, 6).GetComponent<Collider2D>();
        road.AddComponent<LeftCircle>()._PathCollider1 = up;
        RightCircle right = road.AddComponent<RightCircle>();
        right._PathCollider1 = up;
        right._PathCollider2 = down;
    }

    static GameObject[] Many(int count, System.Func<int, GameObject> make)
    {
        var list = new GameObject[count];
        for (int i = 0; i < count; i++) list[i] = make(i);
        return list;
    }

    static void GamePlay()
    {
        Make("GameManager", null, typeof(GameManager));
        GameObject[] cars, roads, fuel, health, obstacles, middle;
        GameObject coin;
        using (Host.Prefabs())
        {
            cars = Many(10, Car);
            roads = Many(93, i =>
            {
                int route = System.Array.FindLastIndex(RouteStart, start => start <= i);
                float x = i == RouteStart[route] ? -RouteFirstGap[route] : 0;
                float length = i == RouteEnd[route] - 2 ? SecondLastLength[route] : i == RouteEnd[route] - 3 ? ThirdLastLength[route] : 10;
                GameObject road = Box("Road" + i, "Track", x, RoadTop - 0.5f, length, 1, typeof(Track));
                if (i == RouteStart[8] + 2) Loop(road);
                return road;
            });
            coin = Box("Coin", "Coin", 0, RoadTop + 1, 0.5f, 0.5f, typeof(Rigidbody2D), typeof(AudioSource), typeof(SpriteRenderer), typeof(CoinsAnnimation));
            coin.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePosition;
            coin.GetComponent<CoinsAnnimation>().mCoin = coin;
            Set(coin.GetComponent<CoinsAnnimation>(), "_CoinsSound", Clip("coin"));
            fuel = new[] { Pickup("Fuel", "Fuel", typeof(Fuel), 2) };
            health = new[] { Pickup("Health", "Health", typeof(Health), 2) };
            obstacles = new[] { Obstacle("Rock", typeof(NegativeObj)), Obstacle("Tyres", typeof(NegativeObj)), Obstacle("Drum", typeof(Drum)) };
            middle = Many(8, i => Make("Scenery" + (i + 1), null));
        }

        GameObject camera = Make("Main Camera", "MainCamera", typeof(Camera), typeof(AudioSource), typeof(GamePlay), typeof(CameraController));
        camera.transform.position = new Vector3(0, 0, -10);
        GamePlay play = camera.GetComponent<GamePlay>();
        Set(play, "_CameraTransform", camera.transform);
        Set(play, "_GamePlaySound", new[] { Clip("brake"), Clip("game-over"), Clip("jump") });
        Set(play, "_tempplayerCar", cars);
        play._BGBeforeSky = Many(10, i => Make("Background" + (i + 1), null, typeof(SpriteRenderer)));

        TrackCollection road = Make("Road", null, typeof(AudioSource), typeof(TrackCollection)).GetComponent<TrackCollection>();
        road._CameraTransfrom = camera.transform;
        Set(road, "_playerTrack", roads);
        Set(road, "_BackGroundSound", Clips("route-music", 4));

        CoinController coins = Make("Coins", null, typeof(CoinController)).GetComponent<CoinController>();
        Set(coins, "_CoinObject", coin);
        coins._CameraTransForm = camera.transform;
        Spawner("Obstacles", typeof(ObjectController), obstacles, camera.transform);
        Spawner("FuelCans", typeof(FuelController), fuel, camera.transform);
        Spawner("HealthKits", typeof(HealthController), health, camera.transform);
        Spawner("Scenery", typeof(MiddelObjectsContoller), middle, camera.transform);

        FuelMeter meter = Make("FuelMeter", null, typeof(FuelMeter)).GetComponent<FuelMeter>();
        meter.speedometer_main_tex = Texture("GamePlay/fuel/meter");
        meter.speedometer_main_Red_tex = Texture("GamePlay/fuel/meter-red");
        meter.speedometer_needle_tex = Texture("GamePlay/fuel/needle");
        meter.speedometer_pin_tex = Texture("GamePlay/fuel/pin");
        GameObject back = Make("ScrollingBackground", null, typeof(Renderer), typeof(scroll));
        back.GetComponent<scroll>().mCity = Make("City", null);
        Make("Sky", null, typeof(SpriteRenderer), typeof(ChangeSky));
        Make("Galaxy", null, typeof(SpriteRenderer), typeof(galaxyrotation));
    }
}
