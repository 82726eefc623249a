using UnityEngine;

/// <summary>
/// Reports achievements and the leaderboard score through Social. Lives on "GoogleGamesManager"
/// in the boot scene and is kept across scenes.
/// </summary>
public class GoogleScript : MonoBehaviour
{
    #region variables
    public const string ACHIEVEMENT_FIRST_SPEND = "achievement_first_spend";
    public const string ACHIEVEMENT_SKIP_LEVEL = "achievement_skip_level";
    public const string ACHIEVEMENT_AREA_FINISHED = "achievement_area_finished_";
    public const string LEADERBOARD_TOTAL_SCORE = "leaderboard_total_score";

    /// <summary>
    /// Set when the game is complete: from then on each CheckAchievements sends the score, so the
    /// check after the last level's score is saved sends the full total.
    /// </summary>
    public bool SendScore;
    #endregion
    #region Core Methods {virtual/override optional - not used or only partly used in every class}
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
    #endregion
    #region public methods
    /// <summary>
    /// Reports each achievement whose condition holds, and the sum of the level scores when
    /// SendScore is set.
    /// </summary>
    public void CheckAchievements()
    {
        SaveScore save = Singleton<SaveScore>.Instance;
        if (save.FirstSpend)
        {
            Social.ReportProgress(ACHIEVEMENT_FIRST_SPEND, 100.0, null);
        }
        if (save.TotalSkipLevelUsed > 0)
        {
            Social.ReportProgress(ACHIEVEMENT_SKIP_LEVEL, 100.0, null);
        }
        for (int area = 0; area < 2; area++)
        {
            // Finishing level 25 unlocks a 26th.
            if (save.LevelsUnlocked[area] > 25)
            {
                Social.ReportProgress(ACHIEVEMENT_AREA_FINISHED + (area + 1), 100.0, null);
            }
        }
        if (SendScore)
        {
            long total = 0;
            foreach (int score in save.LevelScores)
            {
                total += score;
            }
            Social.ReportScore(total, LEADERBOARD_TOTAL_SCORE, null);
        }
    }
    #endregion
}
