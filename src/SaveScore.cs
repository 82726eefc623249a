/*
 * Holds the player's progress and settings: money, stars, per-area level unlocks and best scores,
 * skip-level counts, volumes, and ad and rating flags. It also keeps runtime state such as the
 * current level, pause and pop-up state. Initialize either builds a fresh save with Reset_Save or
 * loads one through reset_variables and then Load_Game, depending on whether currentdayofyear
 * exists. Several setters write PlayerPrefs at once; most data is written by save_game, reached
 * through save_on_android, SaveScores and Reset_Save. Level data is a grid of 2 areas by 25
 * levels, numbered from 1 in current_lvl and from 0 in the arrays.
 */
using UnityEngine;
using System.Collections;
using System;

public class SaveScore : Singleton<SaveScore>
{
    #region variables
    private bool disableAds;
    private bool askForRating = true;
    [SerializeField]
    private int money;
    public int current_lvl = 1;
    public int current_score;
    public int StarsCollected;
    public int TotalStars;
    public int TotalStarsCollected;
    /// <summary>
    /// Best score per area and level, indexed [area, level - 1].
    /// </summary>
    private int[,] levelScores = new int[2, 25];
    /// <summary>
    /// Per area, the highest level reachable; 1 means only the first level is open.
    /// </summary>
    private int[] levelsUnlocked = new int[2];
    private int musicVolume = 1;
    private int soundEffectsVolume = 1;
    public bool level_comp;
    public bool level_failed;
    private bool pause;
    public Vector3 CarVel;
    private int qualityCar;
    public bool TutorialFinished;
    public bool FirstSpend;
    [SerializeField]
    private int totalSkipLevelUsed;
    [SerializeField]
    private int bought_SkipLevel = 1;
    public int TotalCarCrash;
    public int PlayArea;
    public int PreviousScene, CurrentScene, NextScene;
    public bool FirstTimePlaying;
    private PopUpState thePopUpState = PopUpState.NoPopUp;
    #endregion
    #region Setters and Getters
    /// <summary>
    /// This setter and the other setters below store their value in PlayerPrefs immediately,
    /// without waiting for save_game.
    /// </summary>
    public bool DisableAds {
        get { return disableAds; }
        set { disableAds = value; PlayerPrefs.SetInt("DisableAds", disableAds ? 1 : 0); }
    }
    public bool AskForRating {
        get { return askForRating; }
        set { askForRating = value; PlayerPrefs.SetInt("AskForRating", askForRating ? 1 : 0); }
    }
    /// <summary>
    /// Read-only; money changes only through AddMoney and DecreaseMoney, which also store it.
    /// </summary>
    public int Money 
    {
        get{
            return money;
        }
    }
    public bool Pause { 
        get{ 
            return pause;
        }
    }
    /// <summary>
    /// Stored as HighQualityCars, which CustomizationManager checks for 1 before regenerating
    /// reflections.
    /// </summary>
    public int QualityCar 
    {
        get {
            return qualityCar;
        }
        set {
            qualityCar = value;

            PlayerPrefs.SetInt("HighQualityCars", qualityCar);
        }
    }
    /// <summary>
    /// The internal arrays are returned, not copies, so changes made by callers are written on the
    /// next save.
    /// </summary>
    public int[,] LevelScores {
        get {
            return levelScores;
        }
    }
    public int[] LevelsUnlocked {
        get {
            return levelsUnlocked;
        }
    }
    /// <summary>
    /// Sum over the areas; for example, {3, 1} gives 4.
    /// </summary>
    public int TotalAmountOfLevelsUnlocked {
        get {
            int total = 0;
            foreach (int area in levelsUnlocked) {
                total += area;
            }
            return total;
        }
    }
    public int MusicVolume {
        get {
            return musicVolume;
        }
        set {
            musicVolume = value;
            PlayerPrefs.SetInt("MusicVolume", musicVolume);
        }
    }
    public int SoundEffectsVolume {
        get {
            return soundEffectsVolume;
        }
        set {
            soundEffectsVolume = value;
            PlayerPrefs.SetInt("SoundVolume", soundEffectsVolume);
        }
    }
    public int TotalSkipLevelUsed
    {
        get
        {
            return totalSkipLevelUsed;
        }
        set
        {        
            totalSkipLevelUsed = value;
            PlayerPrefs.SetInt("TotalSkipLevelUsed", totalSkipLevelUsed);
        }
    }
    public int Bought_SkipLevel
    {
        get
        {
            return bought_SkipLevel;
        }
        set
        {
            bought_SkipLevel = value;
            PlayerPrefs.SetInt("Bought_SkipLevel", bought_SkipLevel);
        }
    }
    public PopUpState ThePopUpState {
        get {
            return thePopUpState;
        }
    }
    #endregion
    #region Core Methods {virtual/override optional - not used or only partly used in every class}
    public void Initialize ()
    {
        // save_game always writes currentdayofyear, so its absence means nothing has been saved
        // since the last DeleteAll.
        if (!PlayerPrefs.HasKey("currentdayofyear")) {
            Debug.Log("Creating Save");
            Reset_Save();
        }
        else {
            // Defaults are set first, so values that Load_Game does not read, such as current_lvl,
            // pause and PlayArea, start clean.
            reset_variables();
            Load_Game();
            Debug.Log("Save Exist");
        }

        CurrentScene = Application.loadedLevel;
    }
    #endregion
    #region public methods
    /// <summary>
    /// Writes the sum and then reads it back, so the field matches the stored value.
    /// </summary>
    public void AddStar (int Ammount)
    {
        PlayerPrefs.SetInt("StarsCollected", StarsCollected + Ammount);
        StarsCollected = PlayerPrefs.GetInt("StarsCollected");
    }

    public void AddMoney(int amount) {
        money += amount;
        PlayerPrefs.SetInt("Money", Money);
    }

    public void DecreaseMoney(int amount) {
        money -= amount;
        PlayerPrefs.SetInt("Money", Money);
    }

    /// <summary>
    /// Changes only the field; the count is stored on the next save_game or Bought_SkipLevel
    /// assignment.
    /// </summary>
    public void AddSkip(int Amount)
    {
        bought_SkipLevel +=  Amount;
    }
    
    public void SkippingLevel()
    {
        // Going through the property setters stores both counts at once.
        Bought_SkipLevel--;
        TotalSkipLevelUsed++;

        // SaveProgress must run before current_lvl advances, because it only unlocks when
        // current_lvl equals the area's unlock count. Example: with 3 levels unlocked and
        // current_lvl 3, unlocks become 4 and then current_lvl becomes 4.
        SaveProgress();
        this.current_lvl++;

        save_on_android ();
    }
    
    /// <summary>
    /// Resets everything to the save.
    /// </summary>
    public void Load_Game()
    {
        // GetInt yields 0 for any missing key, and that 0 overrides the defaults set by
        // reset_variables.
        money = PlayerPrefs.GetInt("Money");

        TotalStarsCollected = PlayerPrefs.GetInt ("TotalStarsCollected");
        for (int i = 0; i < 2; ++i) {
            // Key names must match save_game exactly; the unlock key has no underscore before
            // LevelsUnlocked.
            levelsUnlocked[i] = PlayerPrefs.GetInt("Area_" + i + "LevelsUnlocked");

            for (int j = 0; j < 25; ++j) {
                levelScores[i, j] = PlayerPrefs.GetInt("Area_" + i + "_LevelScore" + j);
            }
        }
        TutorialFinished = PlayerPrefs.GetInt("TutorialFinished") == 1 ? true : false;
        FirstSpend = PlayerPrefs.GetInt("FirstSpend") == 1 ? true : false;
        totalSkipLevelUsed = PlayerPrefs.GetInt ("TotalSkipLevelUsed");
        TotalCarCrash = PlayerPrefs.GetInt ("TotalCarCrash");
        qualityCar = PlayerPrefs.GetInt("HighQualityCars");

        soundEffectsVolume = PlayerPrefs.GetInt("SoundVolume");
        musicVolume = PlayerPrefs.GetInt("MusicVolume");

        bought_SkipLevel = PlayerPrefs.GetInt("Bought_SkipLevel");

        askForRating = PlayerPrefs.GetInt("AskForRating") == 1 ? true : false;
        disableAds = PlayerPrefs.GetInt("DisableAds") == 1 ? true : false;
    }
    
    /// <summary>
    /// Resets the variables.
    /// </summary>
    private void reset_variables () {
        // Works in memory only; nothing is written here.
        Debug.Log("RESETTING VARS");

        for (int i = 0; i < 2; ++i) {
            levelsUnlocked[i] = 1;
            for (int j = 0; j < 25; ++j) {
                levelScores[i, j] = 0;
            }
        }

        askForRating = false;

        money = 0;
        disableAds = false;

        current_lvl = 1;
        level_comp = false;
        level_failed = false;
        pause = false;
        current_score = 0;
        StarsCollected = 0;
        TotalStars = 0;
        TotalStarsCollected = 0;

        TutorialFinished = false;
        FirstSpend = false;
        totalSkipLevelUsed = 0;
        TotalCarCrash = 0;
        PlayArea = 0;

        musicVolume = 1;
        soundEffectsVolume = 1;

        FirstTimePlaying = false;

    }
    
    /// <summary>
    /// Writes the whole progress set. It also stamps currentdayofyear, which Initialize uses to
    /// detect an existing save, and sets DailyReward to 0 on every save.
    /// </summary>
    private void save_game ()
    {
        for (int i = 0; i < 2; ++i) {
            int levelUnlocked = levelsUnlocked[i];
            PlayerPrefs.SetInt("Area_" + i + "LevelsUnlocked", levelUnlocked);
            for (int j = 0; j < 25; ++j) {
                int score = levelScores[i, j];
                PlayerPrefs.SetInt("Area_" + i + "_LevelScore" + j, score);
            }
        }



        //SAVE MONEY
        PlayerPrefs.SetInt("Money", Money);
        //SAVE TOTAL STARS
        PlayerPrefs.SetInt("TotalStarsCollected", TotalStarsCollected);
        PlayerPrefs.SetInt("TutorialFinished", TutorialFinished ? 1 : 0);
        PlayerPrefs.SetInt("FirstSpend", FirstSpend ? 1 : 0);
        //SAVE TIMES USED SKIP
        PlayerPrefs.SetInt("TotalCarCrash", TotalCarCrash);
        PlayerPrefs.SetInt ("TotalSkipLevelUsed", TotalSkipLevelUsed);
        PlayerPrefs.SetInt("Bought_SkipLevel", Bought_SkipLevel);
        PlayerPrefs.SetInt("MusicVolume", MusicVolume);
        PlayerPrefs.SetInt("SoundVolume", SoundEffectsVolume);
        PlayerPrefs.SetInt("LastDayOfSpin", DateTime.Now.DayOfYear);

        // Save day of year for tracking  
        PlayerPrefs.SetInt("currentdayofyear", DateTime.Now.DayOfYear);
        PlayerPrefs.SetInt("DailyReward", 0);
        // Used for first spin of day to see if it is a new day  
        PlayerPrefs.SetInt("FirstDay", DateTime.Now.DayOfYear);

        PlayerPrefs.SetInt("TutorialFinished", TutorialFinished ? 1 : 0);
    }
    
    /// <summary>
    /// Save everything to preferences
    /// </summary>
    public void save_on_android()
    {
        this.save_game();
    }
    
    /// <summary>
    /// Resets the save and sets everything to case 0.
    /// </summary>
    public void Reset_Save () {
        // Wipes every PlayerPrefs key, including the customization ones, before the defaults are
        // restored.
        PlayerPrefs.DeleteAll();

        reset_variables();

        PlayerPrefs.SetInt("LikedOnFacebook", 0);
        PlayerPrefs.SetInt("FirstPlay", 1);
        PlayerPrefs.SetInt("StarsCollectedForFreeSpin", 0);

        // Restores and saves the customization defaults, since DeleteAll removed those keys too.
        CustomizationManager.Instance.Reset();

        // Writing currentdayofyear here makes the next Initialize take the load path.
        save_game();
    }
    
    /// <summary>
    /// Saves the scores of the level that you are on.
    /// </summary>
    public void SaveScores() {
        // Keeps only the higher score. Example: PlayArea 1, current_lvl 5 and a score of 900 over
        // a stored 700 updates [1, 4]. An out-of-range area or level changes nothing, but the save
        // still runs.
        if (PlayArea >= 0 && PlayArea < 2) {
            int level = current_lvl - 1;
            if (level >= 0 && level < 25 && current_score > levelScores[PlayArea, level]) {
                levelScores[PlayArea, level] = current_score;
            }
        }
        save_on_android();
    }

    /// <summary>
    /// Saves the progress after you have finished level.
    /// </summary>
    public void SaveProgress() {
        // Only finishing the newest open level unlocks another; replaying an earlier level leaves
        // the count unchanged. The key is written directly, without a full save.
        if (PlayArea >= 0 && PlayArea < 2 && current_lvl == levelsUnlocked[PlayArea]) {
            levelsUnlocked[PlayArea]++; // unlock next level
            PlayerPrefs.SetInt("Area_" + this.PlayArea + "LevelsUnlocked", levelsUnlocked[PlayArea]);
        }
    }
    
    /// <summary>
    /// Opens the user pubic in the store if the device has a app store. 
    /// If the player doesnt have a app store it will open the app store with a web browser but will prompt the player to download a app store.
    /// </summary>
    public void more_games_fun () {
        // If opening the store-app link throws, the web store page is opened instead.
        try
        {
            Application.OpenURL("market://search?q=pub:ZenmerexGames");
        }catch{
            Application.OpenURL("https://play.google.com/store/apps/developer?id=ZenmerexGames");

        }
    }
    #endregion
    #region Pseudo Core Methods {use only when no Awake() or Start() needed}
    public void SetPopUp(PopUpState _popUpState) {
        thePopUpState = _popUpState;
    }

    /// <summary>
    /// Sets the pause bool to true and unpauses after a while by starting a coroutine.
    /// </summary>
    /// <param name="duration">Duration.</param>
    public void SetPause(float duration = -1) {
        // With the default of -1, or any duration of 0 or less, the pause lasts until
        // UnPauseImmediately is called; otherwise a coroutine clears it after that many seconds.
        pause = true;

        if (duration > 0)
            StartCoroutine(UnPauseAfterDuration(duration));
    }
    #endregion
    #region Coroutines

    public IEnumerator UnPauseAfterDuration(float duration) {
        yield return new WaitForSeconds(duration);
        UnPauseImmediately();
    }

    /// <summary>
    /// Sets the pause bool to false.
    /// </summary>
    public void UnPauseImmediately() {
        pause = false;
    }

    #endregion
    #region private methods
    
    #endregion

    /// <summary>
    /// State of the pop up to block unwanted clicks during pop ups
    /// </summary>
    public enum PopUpState {
        ShowingPopUp,
        NoPopUp
    }
}
