/*
 * Covers startup and the shared singletons. A first launch creates a save, starts the music and
 * lands on the menu. A restart reloads money, progress, skips and settings from PlayerPrefs.
 * GameManager keeps a current, a previous and a queued state. GoogleScript reports achievements
 * and the score only once their conditions hold. UtilityFunctions compares rotations across the
 * 0/360 wrap and compares vectors by counting the axes that agree.
 */
using UnityEngine;
using Xunit;

public class CoreTests
{
    [Fact]
    public void FirstLaunchCreatesTheSaveStartsTheMusicAndLoadsTheMenu()
    {
        Play.FirstLaunch();

        Assert.True(PlayerPrefs.HasKey("currentdayofyear"));
        Assert.True(Play.Said("Creating Save"));
        Assert.True(Play.Said("ad: AppLovin initialised"));
        Assert.Equal(Constants.MENU_SCREEN_SCENE_NUMBER, Application.loadedLevel);
        Assert.True(Singleton<AudioManager>.Instance.GetOrMakeSound(Build.MusicClip, AudioManager.TypeOfSound.Music).isPlaying);
        // Level 1 of area 0 starts unlocked, so a fresh save has 1 here.
        Assert.Equal(1, Singleton<SaveScore>.Instance.LevelsUnlocked[0]);
    }

    [Fact]
    public void RelaunchKeepsMoneyProgressSkipsAndSettings()
    {
        Play.FirstLaunch();
        SaveScore save = Singleton<SaveScore>.Instance;
        save.AddMoney(250);
        save.SaveProgress();
        save.AddSkip(5);
        save.MusicVolume = 0;
        save.TotalSkipLevelUsed = 3;
        save.AskForRating = true;
        save.save_on_android();
        Play.Lines("click Like_btn");

        // Money of 350 is the 250 added plus 100 from the first Like click; the click after the
        // restart pays nothing. The reward is therefore stored and given once across launches.
        // Skips reach 6 as the starting 1 plus the 5 added, and SaveProgress raised the unlocked
        // count from 1 to 2.
        Play.Lines("restart", "click Like_btn");

        save = Singleton<SaveScore>.Instance;
        Assert.True(Play.Said("Save Exist"));
        Assert.Equal(350, save.Money);
        Assert.Equal(2, save.LevelsUnlocked[0]);
        Assert.Equal(6, save.Bought_SkipLevel);
        Assert.Equal(3, save.TotalSkipLevelUsed);
        Assert.True(save.AskForRating);
        Assert.Equal(0, save.MusicVolume);
        Assert.Equal(0f, Singleton<AudioManager>.Instance.GetOrMakeSound(Build.MusicClip, AudioManager.TypeOfSound.Music).volume);
    }

    [Fact]
    public void GameStatesSwitchRememberThePreviousAndQueueTheNext()
    {
        Play.FirstLaunch();
        GameManager states = Singleton<GameManager>.Instance;
        states.SwitchToSelectedGameState(GameManager.GameState.MENU);
        // From MENU the next state is LOADING, and MENU becomes the previous state.
        states.SwitchToNextGameState();
        Assert.Equal(GameManager.GameState.LOADING, states.CurrentGameState);
        Assert.Equal(GameManager.GameState.MENU, states.PreviousGameState);

        // SetNextGameState only queues SHOP; the current state stays LOADING until
        // SwitchToNextGameState runs.
        states.SetNextGameState(GameManager.GameState.SHOP);
        Assert.Equal(GameManager.GameState.LOADING, states.CurrentGameState);
        states.SwitchToNextGameState();
        // The second switch leaves SHOP current and also records SHOP as previous, so a switch
        // that stays on the same state still overwrites PreviousGameState.
        states.SwitchToNextGameState();
        Assert.Equal(GameManager.GameState.SHOP, states.CurrentGameState);
        Assert.Equal(GameManager.GameState.SHOP, states.PreviousGameState);
    }

    [Fact]
    public void AchievementsAreReportedOnceTheirConditionHoldsAndTheScoreOnceItIsSet()
    {
        Play.FirstLaunch();
        GoogleScript google = GameObject.Find("GoogleGamesManager").GetComponent<GoogleScript>();
        // On a fresh save no achievement condition holds, so nothing is reported.
        google.CheckAchievements();
        Assert.Empty(Social.Reported);

        SaveScore save = Singleton<SaveScore>.Instance;
        save.FirstSpend = true;
        save.current_score = 700;
        save.SaveScores();
        google.CheckAchievements();
        // The stored score of 700 stays unreported until SendScore is set.
        Assert.DoesNotContain(Social.Reported, line => line.StartsWith("score "));
        google.SendScore = true;
        google.CheckAchievements();

        Assert.Contains("achievement " + GoogleScript.ACHIEVEMENT_FIRST_SPEND + " 100", Social.Reported);
        Assert.Contains("score 700 to " + GoogleScript.LEADERBOARD_TOTAL_SCORE, Social.Reported);
        // FirstSpend yields its achievement with the value 100, while the skip-level achievement,
        // whose condition was never met, is absent.
        Assert.DoesNotContain(Social.Reported, line => line.Contains(GoogleScript.ACHIEVEMENT_SKIP_LEVEL));
    }

    [Fact]
    public void UtilityComparisonsWrapAnglesAndCountAxes()
    {
        // 359 and 1 are 2 degrees apart across the wrap, which is inside the 5 degree tolerance.
        Assert.True(UtilityFunctions.RoughlyEqualRotations(new Vector3(0f, 359f, 0f), new Vector3(0f, 1f, 0f), 5f, true, true, true));
        // Only y is compared here, and 90 against 1 is off by 89, so the result is false. On the
        // next line y is excluded, and the equal x and z pass.
        Assert.False(UtilityFunctions.RoughlyEqualRotations(new Vector3(0f, 90f, 0f), new Vector3(0f, 1f, 0f), 5f, false, true, false));
        Assert.True(UtilityFunctions.RoughlyEqualRotations(new Vector3(0f, 90f, 0f), new Vector3(0f, 1f, 0f), 5f, true, false, true));
        // x differs by 0.1, which is within 0.125, and y matches, but z differs by 9. Two axes
        // agree, which is enough when 2 are required but not when 3 are.
        Assert.True(UtilityFunctions.RoughlyEqual(new Vector3(1f, 2f, 9f), new Vector3(1.1f, 2f, 0f), 0.125f, 2));
        Assert.False(UtilityFunctions.RoughlyEqual(new Vector3(1f, 2f, 9f), new Vector3(1.1f, 2f, 0f), 0.125f, 3));
    }
}
