/*
 * Walks the scenes outside driving. It covers the main menu settings, the Like reward, the quit
 * dialog and play. It checks the loading screen's close, load and reopen timing, and the fallback
 * when NextScene is invalid or not reachable. It also covers level selection with per-area scores
 * and locks, shop items answered unpaid, and simulated paid packs. Scene buttons go through the
 * loading screen, so the tests wait 2.5 seconds before checking the new scene.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void MainMenuSettingsLikeQuitAndPlay()
    {
        Play.FirstLaunch();
        // MuteMusic shows MusicCheck and sets music to 0. MuteSound sets sound effects to 0.
        // QualityButton shows CarCheck and stores HighQualityCars as 1.
        Play.Lines("click Settings_Btn", "click MuteMusic", "click MuteSound", "click QualityButton");
        Assert.True(GameObject.Find("MusicCheck").GetComponent<UISprite>().enabled);
        Assert.True(GameObject.Find("CarCheck").GetComponent<UISprite>().enabled);
        Assert.Equal(0f, Singleton<AudioManager>.Instance.GetOrMakeSound(Build.MusicClip, AudioManager.TypeOfSound.Music).volume);
        Assert.Equal(0f, Singleton<AudioManager>.Instance.GetOrMakeSound(Build.ClickClip, AudioManager.TypeOfSound.SoundEffect).volume);
        Assert.Equal(1, PlayerPrefs.GetInt("HighQualityCars"));

        // Like pays 100 only once, yet both clicks open a URL.
        Play.Lines("click Like_btn", "click Like_btn");
        Assert.Equal(100, Singleton<SaveScore>.Instance.Money);
        Assert.Equal(2, Application.OpenedURLs.Count);

        // With settings still open, two Escape presses bring up QuitMenu.
        Play.Lines("key Escape", "key Escape");
        Assert.True(Play.Shown("QuitMenu"));
        // QuitNo closes the dialog, and more_btn opens a third URL, a store link.
        Play.Lines("click QuitNo", "click more_btn");
        Assert.False(Play.Shown("QuitMenu"));
        Assert.StartsWith("market://", Application.OpenedURLs[2]);
        // QuitYes only records a quit request, so play still loads the customise menu afterwards.
        Play.Lines("click BackButton", "click QuitYes");
        Assert.True(Application.QuitRequested);

        Play.Lines("click play_btn", "wait 2.5");
        Assert.Equal(Constants.CUSTOMIZE_MENU_SCENE_NUMBER, Application.loadedLevel);
    }

    [Fact]
    public void LoadingScreenClosesThenLoadsAndOpensOnTheNewScene()
    {
        Play.FirstLaunch();
        // After launch the loading screen's UpperScreen is gone by 1.1 seconds.
        Play.Lines("wait 1.1");
        Assert.False(Play.Shown("UpperScreen"));

        Play.Lines("click Shop_btn", "wait 0.5");
        // After a scene button, UpperScreen shows within 0.5 seconds while the old scene is still
        // loaded. The new scene is in place 0.6 seconds later with the screen still up, and the
        // screen is gone 1.1 seconds after that.
        Assert.True(Play.Shown("UpperScreen"));
        Assert.Equal(Constants.MENU_SCREEN_SCENE_NUMBER, Application.loadedLevel);
        Play.Lines("wait 0.6");
        Assert.Equal(Constants.SHOP_SCENE_NUMBER, Application.loadedLevel);
        Assert.True(Play.Shown("UpperScreen"));
        Play.Lines("wait 1.1");
        Assert.False(Play.Shown("UpperScreen"));
    }

    [Fact]
    public void AnInvalidSceneFallsBackToTheMenuOrFromTheMenuToLevelSelection()
    {
        Play.FirstLaunch();
        Play.GoTo(Constants.SHOP_SCENE_NUMBER);
        // Scene 99 requested from the shop falls back to the menu.
        Singleton<SaveScore>.Instance.NextScene = 99;
        LoadingScreen.TheLoadingScreen.LoadSceneFunction();
        Host.Frames(1);
        Assert.Equal(Constants.MENU_SCREEN_SCENE_NUMBER, Application.loadedLevel);

        // From the menu, a request for the level 3 scene goes to level selection instead, and
        // PreviousScene records the menu.
        Singleton<SaveScore>.Instance.NextScene = Constants.GAME_LEVEL_3_SCENE_NUMBER;
        LoadingScreen.TheLoadingScreen.LoadSceneFunction();
        Host.Frames(1);
        Assert.Equal(Constants.LEVEL_SELECTION_SCENE_NUMBER, Application.loadedLevel);
        Assert.Equal(Constants.MENU_SCREEN_SCENE_NUMBER, Singleton<SaveScore>.Instance.PreviousScene);
    }

    [Fact]
    public void LevelSelectionShowsScoresAndLocksAndLoadsOnlyUnlockedLevels()
    {
        Play.FirstLaunch();
        SaveScore save = Singleton<SaveScore>.Instance;
        // Area 1, level 1 is saved with 42 points and progress. Area 1 therefore shows 0042 padded
        // to four digits, with level 2 open and level 3 locked.
        save.PlayArea = 1;
        save.current_lvl = 1;
        save.current_score = 42;
        save.SaveScores();
        save.SaveProgress();
        Play.GoTo(Constants.LEVEL_SELECTION_SCENE_NUMBER);

        Assert.Equal("0042", GameObject.Find("LevelButton_1").transform.Find("SCORE").GetComponent<UILabel>().text);
        Assert.Equal("7", GameObject.Find("LevelButton_7").transform.Find("LVL").GetComponent<UILabel>().text);
        Assert.False(GameObject.Find("LevelButton_2").transform.Find("Lock").gameObject.activeSelf);
        Assert.True(GameObject.Find("LevelButton_3").transform.Find("Lock").gameObject.activeSelf);

        // Window_1 switches to area 0, which has no score and only level 1 open, so clicking the
        // locked level 2 stays on the selection scene.
        Play.Lines("click Window_1");
        Assert.Equal(0, save.PlayArea);
        Assert.Equal("0000", GameObject.Find("LevelButton_1").transform.Find("SCORE").GetComponent<UILabel>().text);
        Assert.True(GameObject.Find("LevelButton_2").transform.Find("Lock").gameObject.activeSelf);
        Play.Lines("click LevelButton_2", "wait 2.5");
        Assert.Equal(Constants.LEVEL_SELECTION_SCENE_NUMBER, Application.loadedLevel);

        // Window_2 returns to area 1, where level 2 is open, so it loads the area 1 level scene
        // with current_lvl 2.
        Play.Lines("click Window_2", "click LevelButton_2", "wait 2.5");
        Assert.Equal(Constants.GAME_LEVEL_2_SCENE_NUMBER, Application.loadedLevel);
        Assert.Equal(2, save.current_lvl);
    }

    [Fact]
    public void TwoDigitLevelButtonsPickTheirLevel()
    {
        Play.FirstLaunch();
        Singleton<SaveScore>.Instance.LevelsUnlocked[0] = 25;
        Play.GoTo(Constants.LEVEL_SELECTION_SCENE_NUMBER);
        // LevelButton_12 yields level 12, both digits read, and an area 0 level is queued for the
        // GAME_LEVEL_1 scene.
        Play.Lines("click LevelButton_12");
        Assert.Equal(12, Singleton<SaveScore>.Instance.current_lvl);
        Assert.Equal(Constants.GAME_LEVEL_1_SCENE_NUMBER, Singleton<SaveScore>.Instance.NextScene);
    }

    [Fact]
    public void ShopItemsAskForTheirPackWhichAnswersUnpaid()
    {
        Play.FirstLaunch();
        Play.GoTo(Constants.SHOP_SCENE_NUMBER);
        // Each item asks for the pack with its number, and both are answered unpaid. Money stays
        // 0, and skips stay at the starting 1.
        Play.Lines("click Item_3", "click Item_8");

        Assert.True(Play.Said("purchase asked: pack_3, answered unpaid"));
        Assert.True(Play.Said("purchase asked: pack_8, answered unpaid"));
        Assert.Equal(0, Singleton<SaveScore>.Instance.Money);
        Assert.Equal("1", Play.Label("SkipLevelAmount"));
        Play.Lines("click BackButton", "wait 2.5");
        Assert.Equal(Constants.MENU_SCREEN_SCENE_NUMBER, Application.loadedLevel);
    }

    [Fact]
    public void APaidPackGivesCoinsSkipsOrNoAdsAndIsSaved()
    {
        Play.FirstLaunch();
        Play.GoTo(Constants.SHOP_SCENE_NUMBER);
        PurchasableItem[] items = Unibiller.AllPurchasableItems;

        // A paid item 0 sets money to 20000 and updates the label. Item 7 adds 5 skips to the
        // starting 1, making 6, and item 6 stores DisableAds as 1.
        Unibiller.SimulatePaidPurchase(items[0]);
        Assert.Equal(20000, PlayerPrefs.GetInt("Money"));
        Assert.Equal("20000", Play.Label("MoneyLabel"));
        Unibiller.SimulatePaidPurchase(items[7]);
        Assert.Equal(6, PlayerPrefs.GetInt("Bought_SkipLevel"));
        Unibiller.SimulatePaidPurchase(items[6]);
        Assert.Equal(1, PlayerPrefs.GetInt("DisableAds"));
    }
}
