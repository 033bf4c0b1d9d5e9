using UnityEngine;
using Xunit;

public class BuyPopUpTests
{
    /// <summary>Joins a popup to the frame as the selection screens do: Update, then Draw.</summary>
    class Screen : MonoBehaviour
    {
        public BuyPopUP car;
        public PathBuyPopUp path;
        void Update() { if (car != null) car.Update(); else path.Update(); }
        void OnGUI() { if (car != null) car.Draw(); else path.Draw(); }
    }

    static Screen Open(bool forCar, int coins, int item)
    {
        Play.Fresh();
        PlayerPrefs.SetInt("TotalCoins", coins);
        var screen = new GameObject("screen").AddComponent<Screen>();
        if (forCar) { screen.car = new BuyPopUP(); screen.car.CheckValue(item); screen.car.mBuyPopUpShow = true; }
        else { screen.path = new PathBuyPopUp(); screen.path.CheckValue(item); screen.path.mBuyPopUpShow = true; }
        Host.Frame();
        return screen;
    }

    [Fact]
    public void EnoughCoinsUnlockTheCarAndSaveIt()
    {
        Screen screen = Open(true, 5000, 1);
        Play.TapDrawn("Selection/PopUpButton/2");
        Assert.Equal(1000, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal(1, PlayerPrefs.GetInt("Car1"));
        Assert.Equal(1, GameModel._mLockCar[1]);
        Assert.False(screen.car.mBuyPopUpShow);
    }

    [Fact]
    public void EnoughCoinsUnlockTheRouteAndSaveIt()
    {
        Screen screen = Open(false, 9000, 2);
        Play.TapDrawn("Selection/PopUpButton/2");
        Assert.Equal(1000, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal(1, PlayerPrefs.GetInt("Path2"));
        Assert.False(screen.path.mBuyPopUpShow);
    }

    [Fact]
    public void TooFewCoinsLeaveOnlyTheBackButton()
    {
        foreach (bool forCar in new[] { true, false })
        {
            Screen screen = Open(forCar, 100, 3);
            Assert.Null(GUI.Drawn.Find(d => d.Name == "Selection/PopUpButton/2"));
            Play.TapDrawn("Selection/PopUpButton/1");
            Assert.Equal(100, PlayerPrefs.GetInt("TotalCoins"));
            Assert.False(PlayerPrefs.HasKey(forCar ? "Car3" : "Path3"));
            Assert.False(forCar ? screen.car.mBuyPopUpShow : screen.path.mBuyPopUpShow);
        }
    }
}
