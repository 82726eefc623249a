/*
 * Plays the parking levels through the Play and Host helpers. Spots count only when reached in
 * order, with the car stopped and facing the spot's own y angle. In area 1, spot 1 hooks the
 * trailer and spot 2 unhooks it and completes the level. Hitting an obstacle fails the level, and
 * the result screens count scores, apply the star bonus and the crash penalty, and offer replay,
 * skip or next. Other tests cover pause, both steering controls and the generated layout of the 25
 * levels.
 */
using UnityEngine;
using Xunit;

public class LevelTests
{
    private static SaveScore Save { get { return Singleton<SaveScore>.Instance; } }

    /// <summary>
    /// Level numbers are 1 based while the generated children are 0 based. Level 1 therefore looks
    /// in LevelObjects_0/Obstacles_0, and the first child is returned.
    /// </summary>
    private static Transform Obstacle(int level)
    {
        return Play.Manager.transform.Find("LevelObjects/LevelObjects_" + (level - 1) + "/Obstacles_" + (level - 1)).GetChild(0);
    }

    [Fact]
    public void ReachingTheSpotsInTurnHooksTheTrailerOnThenOffAndCompletesTheLevel()
    {
        Play.FirstLaunch();
        Play.Level(1, 1);
        Level level = Play.Manager.GetLevel();
        // Starting a level places the car on spot 0 and counts that as the first parking, so
        // TimesParked is 1 and the arrow already points at spot 1.
        Assert.Equal(1, Play.Manager.TimesParked);
        Assert.Equal(level.GetParkingSpotGameObject(0).transform.position, Play.Car.transform.position);
        Assert.Equal(level.GetParkingSpotGameObject(1).transform, GameObject.Find("Arrow").GetComponent<DirectionalArrow>().Target);
        Assert.Equal(4, Save.TotalStars);

        // Driving over a star counts it and hides that star.
        Host.MoveCar(level.Stars[0].transform.position, 0f);
        Assert.Equal(1, Save.StarsCollected);
        Assert.False(level.Stars[0].activeSelf);

        Transform trailer = level.TheParkingSpots[1].InteractiveObjects[0].transform;
        // Parking in spot 1 parents the trailer to the car's Joint child, hides spot 1 and shows
        // spot 2.
        Play.ParkIn(1);
        Assert.Equal(Play.Car.transform.Find("Joint"), trailer.parent);
        Assert.False(level.GetParkingSpotGameObject(1).activeSelf);
        Assert.True(level.GetParkingSpotGameObject(2).activeSelf);

        // Spot 2 unparents the trailer and completes the level. The score is 1000 plus 10 percent
        // for the one star, so 1100. Level 2 of area 1 unlocks, the car is stopped with its
        // control disabled, and an interstitial is shown.
        Play.ParkIn(2);
        Assert.Null(trailer.parent);
        Assert.True(Save.level_comp);
        Assert.Equal(1100, Save.current_score);
        Assert.Equal(2, Save.LevelsUnlocked[1]);
        Assert.Equal(GameManager.GameState.INGAME_LEVEL_COMPLETE, Singleton<GameManager>.Instance.CurrentGameState);
        Assert.True(Play.Shown("LevelFinishScreen"));
        Assert.Equal(Vector3.zero, Play.Car.rigidbody.velocity);
        Assert.False(Play.Car.GetComponent<CarUserControl>().enabled);
        Assert.True(Play.Said("ad: AppLovin interstitial shown"));

        // The next level scene is loaded directly, and its arrow is removed after one frame. After
        // 0.6 seconds the car still starts on spot 0 and the game is unpaused.
        Application.LoadLevel(Constants.GAME_LEVEL_2_SCENE_NUMBER);
        Host.Frames(1);
        Object.DestroyImmediate(GameObject.Find("Arrow"));
        Play.Lines("wait 0.6");
        Assert.Equal(Play.Manager.GetLevel().GetParkingSpotGameObject(0).transform.position, Play.Car.transform.position);
        Assert.False(Save.Pause);
    }

    [Fact]
    public void ASpotIsNotTakenWhileTheCarFacesAwayOrMoves()
    {
        Play.FirstLaunch();
        Play.Level(1, 1);
        Transform spot = Play.Manager.GetLevel().GetParkingSpotGameObject(1).transform;
        // A car on the spot but turned 90 degrees is not counted; the same position facing the
        // spot's angle is.
        Host.MoveCar(spot.position, spot.eulerAngles.y + 90f);
        Assert.Equal(1, Play.Manager.TimesParked);

        Host.MoveCar(spot.position, spot.eulerAngles.y);
        Assert.Equal(2, Play.Manager.TimesParked);

        Transform next = Play.Manager.GetLevel().GetParkingSpotGameObject(2).transform;
        Play.Car.transform.position = next.position;
        Play.Car.transform.eulerAngles = next.eulerAngles;
        // A speed of 2 along z keeps spot 2 from completing the level; once the velocity is zero,
        // the next frame completes it.
        Play.Car.rigidbody.velocity = new Vector3(0f, 0f, 2f);
        Host.Frames(1);
        Assert.False(Save.level_comp);
        Play.Car.rigidbody.velocity = Vector3.zero;
        Host.Frames(1);
        Assert.True(Save.level_comp);
    }

    [Fact]
    public void HittingAnObstacleFailsTheLevelButATrailerDoesNot()
    {
        Play.FirstLaunch();
        Play.Level(1, 1);
        // Touching the trailer does not fail the level. The obstacle does, adding one crash,
        // switching the state and showing the failed screen.
        Host.MoveCar(GameObject.Find("Trailer_0").transform.position, 0f);
        Assert.False(Save.level_failed);

        Host.MoveCar(Obstacle(1).position, 0f);
        Assert.True(Save.level_failed);
        Assert.Equal(1, Save.TotalCarCrash);
        Assert.Equal(GameManager.GameState.INGAME_LEVEL_FAILED, Singleton<GameManager>.Instance.CurrentGameState);
        Assert.True(Play.Shown("LevelFailedScreen"));

        // After a failure, reaching spot 1 is no longer counted.
        Play.ParkIn(1);
        Assert.Equal(1, Play.Manager.TimesParked);
    }

    [Fact]
    public void TheFinishScreenCountsUpSavesTheBestScoreAndMovesOn()
    {
        Play.FirstLaunch();
        // Area 0 has no trailer. This run collects one star, then parks in spots 1 and 2.
        Play.Level(0, 1);
        Level level = Play.Manager.GetLevel();
        Host.MoveCar(level.Stars[1].transform.position, 0f);
        Play.ParkIn(1);
        Play.ParkIn(2);

        // The finish screen fills in about half a second apart: game score, then the star line,
        // then the total. The total of 1100 is stored as the best score at index [0, 0], for area
        // 0, level 1.
        Play.Lines("wait 0.52");
        Assert.NotNull(GameObject.Find("HouseAds").GetComponent<UITexture>().material.mainTexture);
        Assert.Equal("1000", Play.Label("SC_GameScore"));
        Play.Lines("wait 0.5");
        Assert.Equal("1/4 +10%", Play.Label("SC_Star"));
        Play.Lines("wait 0.5");
        Assert.Equal("1100", Play.Label("SC_Total"));
        Assert.Equal(1100, Save.LevelScores[0, 0]);

        // more_btn opens the publisher's store search, and the house ad opens its own link.
        Play.Lines("wait 1.5", "click more_btn", "click HouseAds", "wait 0.1");
        Assert.Contains("market://search?q=pub:ZenmerexGames", Application.OpenedURLs);
        Assert.Contains("http://ads.game-studio.example/games/parking?ad=7", Application.OpenedURLs);

        // The movie button credits 100 money.
        Play.Lines("click Movie_btn");
        Assert.Equal("100", Play.Label("MoneyLabel"));

        // A replay without the star totals 1000, but the stored best stays 1100 and the unlocked
        // count stays 2.
        Play.Lines("click replay_btn", "wait 2.5");
        Play.ParkIn(1);
        Play.ParkIn(2);
        Play.Lines("wait 1.6");
        Assert.Equal("1000", Play.Label("SC_Total"));
        Assert.Equal(1100, Save.LevelScores[0, 0]);
        Assert.Equal(2, Save.LevelsUnlocked[0]);

        // next raises current_lvl to 2 in the same area 0 scene and clears level_comp.
        Play.Lines("click next_btn", "wait 2.5");
        Assert.Equal(2, Save.current_lvl);
        Assert.Equal(Constants.GAME_LEVEL_1_SCENE_NUMBER, Application.loadedLevel);
        Assert.False(Save.level_comp);
    }

    [Fact]
    public void AFailedLevelShowsThePenaltyAndSkipsWithASkipOrOffersFiveMore()
    {
        Play.FirstLaunch();
        // With the house ad server offline, HouseAds gets no UITexture and clicking it opens
        // nothing.
        HouseAdServer.Offline = true;
        Play.Level(0, 1);
        Play.ParkIn(1);
        Host.MoveCar(Obstacle(1).position, 0f);
        Play.Lines("wait 2.6", "click HouseAds");
        Assert.Null(GameObject.Find("HouseAds").GetComponent<UITexture>());
        Assert.Empty(Application.OpenedURLs);
        // Only spot 1 was reached, for 500 points. The crash takes 90 percent, leaving 50, and a
        // failed level stores no best score.
        Assert.Equal("500", Play.Label("SC_GameScore"));
        Assert.Equal("-90%", Play.Label("SC_Crash"));
        Assert.Equal("50", Play.Label("SC_Total"));
        Assert.Equal(0, Save.LevelScores[0, 0]);

        // A fresh save holds 1 skip, hence the one more time text. Using it drops Bought_SkipLevel
        // to 0, counts one used skip, unlocks level 2 and moves to it.
        Play.Lines("click Skip_btn");
        Assert.Equal("You can skip 1 more time.", Play.Label("Label2"));
        Play.Lines("click AYS_Yes", "wait 2.5");
        Assert.Equal(0, Save.Bought_SkipLevel);
        Assert.Equal(1, Save.TotalSkipLevelUsed);
        Assert.Equal(2, Save.current_lvl);
        Assert.Equal(2, Save.LevelsUnlocked[0]);
        Assert.False(Save.level_failed);

        Host.MoveCar(Obstacle(2).position, 0f);
        // With no skips left the prompt offers 5. Yes asks for pack_8, which is answered unpaid,
        // so the level stays at 2.
        Play.Lines("wait 2.6", "click Skip_btn");
        Assert.Equal("Would you like to buy 5?", Play.Label("Label2"));
        Play.Lines("click AYS_Yes");
        Assert.True(Play.Said("purchase asked: pack_8, answered unpaid"));
        Assert.Equal(2, Save.current_lvl);

        // On level 25 with one skip, skipping leaves current_lvl at 25 and the skip count at 1.
        Save.AddSkip(1);
        Save.LevelsUnlocked[0] = 25;
        Play.Level(0, 25);
        Host.MoveCar(Obstacle(25).position, 0f);
        Play.Lines("wait 2.6", "click Skip_btn", "click AYS_Yes", "wait 2.5");
        Assert.Equal(25, Save.current_lvl);
        Assert.Equal(1, Save.Bought_SkipLevel);
    }

    [Fact]
    public void TheLastLevelOpensTheGameCompleteScreenAndSendsTheScore()
    {
        Play.FirstLaunch();
        // Finishing level 25 switches to INGAME_GAME_COMPLETE and shows its own screen instead of
        // the finish screen. For area 0 it reports the area achievement id with 1 appended.
        Save.LevelsUnlocked[0] = 25;
        Play.Level(0, 25);
        Play.ParkIn(1);
        Play.ParkIn(2);

        Assert.Equal(GameManager.GameState.INGAME_GAME_COMPLETE, Singleton<GameManager>.Instance.CurrentGameState);
        Assert.True(Play.Shown("GameCompleteScreen"));
        Assert.False(Play.Shown("LevelFinishScreen"));
        Assert.Contains("achievement " + GoogleScript.ACHIEVEMENT_AREA_FINISHED + "1 100", Social.Reported);

        // After three seconds a positive best score is stored for level 25, and the last score
        // reported to the leaderboard equals it.
        Play.Lines("wait 3");
        Assert.True(Save.LevelScores[0, 24] > 0);
        Assert.Equal("score " + Save.LevelScores[0, 24] + " to " + GoogleScript.LEADERBOARD_TOTAL_SCORE, Social.Reported.FindLast(line => line.StartsWith("score ")));
    }

    [Fact]
    public void PauseStopsTheCarAndResumeGivesItsSpeedBack()
    {
        Play.FirstLaunch();
        Play.Level(0, 1);
        Play.Lines("wait 0.6");
        // Pausing zeroes the velocity, and resuming restores the stored (3, 0, 0).
        Play.Car.rigidbody.velocity = new Vector3(3f, 0f, 0f);
        Play.Lines("key Escape");
        Assert.Equal(Vector3.zero, Play.Car.rigidbody.velocity);
        Assert.True(Save.Pause);
        Assert.True(Play.Shown("PauseScreen"));
        Assert.Equal(GameManager.GameState.INGAME_PAUSE, Singleton<GameManager>.Instance.CurrentGameState);

        // In the pause settings, MuteSound shows SoundCheck and MuteMusic sets the music volume to
        // 0.
        Play.Lines("click Settings_btn", "click MuteSound", "click MuteMusic");
        Assert.True(GameObject.Find("SoundCheck").GetComponent<UISprite>().enabled);
        Assert.Equal(0, Save.MusicVolume);
        Play.Lines("click DoneButton", "click Resume_btn");
        Assert.Equal(new Vector3(3f, 0f, 0f), Play.Car.rigidbody.velocity);
        Assert.False(Save.Pause);
        Assert.False(Play.Shown("PauseScreen"));

        // Pause followed by select returns to the level selection scene.
        Play.Lines("click Pause_btn", "click select_btn", "wait 2.5");
        Assert.Equal(Constants.LEVEL_SELECTION_SCENE_NUMBER, Application.loadedLevel);
    }

    [Fact]
    public void TheSteeringWheelTurnsWithADragClampsSteersTheCarAndSpringsBack()
    {
        Play.FirstLaunch();
        Play.Level(0, 1);
        Play.Lines("wait 0.6");
        // c is the wheel's centre on screen. The press starts 100 pixels right of it and is
        // dragged to 100 pixels above, which reads between -0.18 and -0.17 in the scaled angle.
        // The car's Steer takes that value by the next frame.
        Vector3 c = GameObject.Find("UICamera").camera.WorldToScreenPoint(GameObject.Find("SteeringWheel").transform.position);
        NGUI_Steering wheel = GameObject.Find("SteeringWheel").GetComponent<NGUI_Steering>();
        Play.Lines("down " + (c.x + 100f) + " " + c.y, "drag " + (c.x + 1f) + " " + (c.y + 100f));
        Assert.InRange(wheel.wheelAngleScaledToOne, -0.18f, -0.17f);
        Play.Lines("wait 0.02");
        Assert.Equal(wheel.wheelAngleScaledToOne, Play.Car.GetComponent<CarController>().Steer);

        // Each loop drags the touch fully round the centre, and the accumulated angle is clamped
        // at -1.
        for (int turn = 0; turn < 2; turn++)
            Play.Lines("drag " + (c.x - 100f) + " " + c.y, "drag " + (c.x - 1f) + " " + (c.y - 100f), "drag " + (c.x + 100f) + " " + c.y, "drag " + (c.x + 1f) + " " + (c.y + 100f));
        Assert.Equal(-1f, wheel.wheelAngleScaledToOne);

        // After release the wheel springs back: it is past -1 after 0.3 seconds and at 0 after 0.6
        // seconds.
        Play.Lines("up", "wait 0.3");
        Assert.True(wheel.wheelAngleScaledToOne > -1f);
        Play.Lines("wait 0.3");
        Assert.Equal(0f, wheel.wheelAngleScaledToOne);
    }

    [Fact]
    public void TheGuiWheelTurnsWithATouchAndEasesBack()
    {
        Play.FirstLaunch();
        Play.Level(0, 1);
        RotatableGuiItem wheel = GameObject.Find("GuiWheel").GetComponent<RotatableGuiItem>();
        // A touch at (300, 180) dragged to (280, 280) gives rotateAngle -0.75 and jangle -45.
        // Dragging on to (180, 300) leaves rotateAngle at -0.75.
        Play.Lines("down 300 180", "drag 280 280");
        Assert.Equal(-0.75f, wheel.rotateAngle, 3);
        Assert.Equal(-45f, wheel.jangle, 3);
        Play.Lines("drag 180 300");
        Assert.Equal(-0.75f, wheel.rotateAngle, 3);

        // A second finger far away does not change the angle while the first touch is held.
        Input.touches = new[] { Input.touches[0], new Touch { fingerId = 1, position = new Vector2(1000f, 300f), phase = TouchPhase.Moved } };
        Play.Lines("wait 0.02");
        Assert.Equal(-0.75f, wheel.rotateAngle, 3);

        // On release rotateAngle drops to 0 at once. SrotateAngle is at -0.375, half of -0.75,
        // after 0.02 seconds, and reaches 0 within 0.1 seconds.
        Play.Lines("drag 280 280", "up", "wait 0.02");
        Assert.Equal(0f, wheel.rotateAngle);
        Assert.Equal(-0.375f, wheel.SrotateAngle, 3);
        Play.Lines("wait 0.1");
        Assert.Equal(0f, wheel.SrotateAngle);

        // A touch dragged to (500, 280) and released leaves rotateAngle at 0.
        Play.Lines("down 300 180", "drag 500 280", "up");
        Assert.Equal(0f, wheel.rotateAngle);
    }

    [Fact]
    public void TheGeneratorMakes25LevelsOfSpotsStarsObstaclesAndTrailers()
    {
        Play.FirstLaunch();
        Play.Level(1, 1);
        BaseParkingLevelManager manager = Play.Manager;
        // Area 1 generates 25 levels, each with 4 stars and 4 obstacles. In each, spots 1 and 2
        // share one trailer tagged TrailerSpot, spot 1 sits at the trailer's ParkingSpot child,
        // and there is no spot 3.
        Assert.Equal(25, manager.LevelArray.Length);
        for (int n = 0; n < 25; n++)
        {
            Level level = manager.LevelArray[n];
            Assert.Equal(4, level.Stars.Length);
            Assert.Equal(4, manager.transform.Find("LevelObjects/LevelObjects_" + n + "/Obstacles_" + n).childCount);
            Assert.Equal(ParkingSpot.behaviourObject.Hook_On_Trailer, level.TheParkingSpots[1].BehaviourInteractiveObject);
            Assert.Equal(ParkingSpot.behaviourObject.Hook_Off_Trailer, level.TheParkingSpots[2].BehaviourInteractiveObject);
            GameObject trailer = level.TheParkingSpots[1].InteractiveObjects[0];
            Assert.Equal("TrailerSpot", trailer.tag);
            Assert.Same(trailer, level.TheParkingSpots[2].InteractiveObjects[0]);
            Assert.Equal(trailer.transform.Find("ParkingSpot").position, level.GetParkingSpotGameObject(1).transform.position);
            Assert.Null(level.GetParkingSpotGameObject(3));
        }

        // Area 0 levels carry no trailer, and each pair of consecutive spots is 10 to 40 units
        // apart.
        Play.Level(0, 1);
        foreach (Level level in Play.Manager.LevelArray)
        {
            Assert.Null(level.TheParkingSpots[1].InteractiveObjects);
            for (int phase = 1; phase < 3; phase++)
                Assert.InRange(Vector3.Distance(level.GetParkingSpotGameObject(phase - 1).transform.position, level.GetParkingSpotGameObject(phase).transform.position), 10f, 40f);
        }
    }
}
