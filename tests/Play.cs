using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the example does: a fresh save, scene 0, then typed lines.
/// </summary>
public static class Play
{
    /// <summary>A first launch with no save; returns once the menu is loaded.</summary>
    public static void FirstLaunch()
    {
        PlayerPrefs.DeleteAll();
        Engine.Output = null;
        Engine.Printed.Clear();
        Application.OpenedURLs.Clear();
        Social.Reported.Clear();
        AppLovin.HasFill = true;
        HouseAdServer.Offline = false;
        Host.Start();
        Host.Frames(2);
    }

    public static void Lines(params string[] lines)
    {
        foreach (string line in lines) Host.Execute(line);
    }

    /// <summary>Goes to a scene through the loading screen, as a button would.</summary>
    public static void GoTo(int scene)
    {
        Singleton<SaveScore>.Instance.NextScene = scene;
        LoadingScreen.TheLoadingScreen.CloseForLoadingNewScene();
        Host.Wait(2.5f);
        Assert.Equal(scene, Application.loadedLevel);
    }

    /// <summary>Starts level (1 based) of area (0 or 1).</summary>
    public static void Level(int area, int level)
    {
        Singleton<SaveScore>.Instance.PlayArea = area;
        Singleton<SaveScore>.Instance.current_lvl = level;
        GoTo(area == 0 ? Constants.GAME_LEVEL_1_SCENE_NUMBER : Constants.GAME_LEVEL_2_SCENE_NUMBER);
    }

    public static string Label(string name) { return GameObject.Find(name).GetComponent<UILabel>().text; }
    public static bool Shown(string name) { return GameObject.Find(name) != null; }
    public static bool Said(string text) { return Engine.Printed.Any(line => line.Contains(text)); }

    public static BaseParkingLevelManager Manager { get { return GameObject.Find("LevelManager").GetComponent<BaseParkingLevelManager>(); } }
    public static GameObject Car { get { return GameObject.Find("Car").GetComponent<MainCarScript>().MyCar; } }

    /// <summary>Drives the car into spot (of the current level), stopped and facing its way.</summary>
    public static void ParkIn(int spot)
    {
        Transform target = Manager.GetLevel().GetParkingSpotGameObject(spot).transform;
        Host.MoveCar(target.position, target.eulerAngles.y);
    }
}
