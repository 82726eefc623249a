using UnityEngine;

/// <summary>
/// Runs a level of the generated LevelArray from load to its end: the spots in turn, the stars,
/// a crash into one of the level's obstacles, and the score, progress and result screen.
/// What happens at a spot with its interactive objects is the kind of parking's own.
/// </summary>
public abstract class BaseParkingLevelManager : MonoBehaviour
{
    #region variables
    public Level[] LevelArray = new Level[25];
    /// <summary>
    /// Spots reached so far; MainCarScript counts the start spot (0). The spot of this index is
    /// the one whose turn it is.
    /// </summary>
    public int TimesParked;
    /// <summary>
    /// Above this speed the car is not stopped in a spot.
    /// </summary>
    public float StoppedSpeed = 0.5f;
    /// <summary>
    /// How far the car's heading may be from the spot's when it must face the spot's way.
    /// </summary>
    public float FacingTolerance = 30f;

    private DirectionalArrow theArrow;
    private int shownSpot = -1;
    private int points;
    private bool ended;
    #endregion
    #region Core Methods {virtual/override optional - not used or only partly used in every class}
    /// <summary>
    /// Starts the level's run; only the current level's next spot, stars and objects are active.
    /// </summary>
    protected virtual void Awake()
    {
        Singleton<GameManager>.Instance.SwitchToSelectedGameState(GameManager.GameState.INGAME);
        Singleton<SaveScore>.Instance.level_comp = false;
        Singleton<SaveScore>.Instance.level_failed = false;
        Singleton<SaveScore>.Instance.current_score = 0;

        int current = Singleton<SaveScore>.Instance.current_lvl - 1;
        for (int i = 0; i < LevelArray.Length; i++)
        {
            if (LevelArray[i] == null)
            {
                continue;
            }
            foreach (ParkingSpot spot in LevelArray[i].TheParkingSpots)
            {
                UtilityFunctions.ChangeActiveState(spot.TheParkingSpot, false);
            }
            Transform levelObjects = transform.Find("LevelObjects/LevelObjects_" + i);
            if (levelObjects != null)
            {
                UtilityFunctions.ChangeActiveState(levelObjects.gameObject, i == current);
            }
        }

        Level level = GetLevel();
        Singleton<SaveScore>.Instance.TotalStars = 0;
        if (level != null && level.Stars != null)
        {
            foreach (GameObject star in level.Stars)
            {
                UtilityFunctions.ChangeActiveState(star, true);
            }
            Singleton<SaveScore>.Instance.TotalStars = level.Stars.Length;
        }
        ShowNextSpot();
    }

    /// <summary>
    /// Keeps the spot whose turn it is shown, also after MainCarScript counted the start spot.
    /// </summary>
    private void Update()
    {
        if (!ended && shownSpot != TimesParked)
        {
            ShowNextSpot();
        }
    }
    #endregion
    #region public methods
    /// <summary>
    /// The level of SaveScore.current_lvl (1 based).
    /// </summary>
    public Level GetLevel()
    {
        int index = Singleton<SaveScore>.Instance.current_lvl - 1;
        return index >= 0 && index < LevelArray.Length ? LevelArray[index] : null;
    }

    public void SetDirectionalArrow(DirectionalArrow _arrow)
    {
        theArrow = _arrow;
        ShowNextSpot();
    }

    public void UpdateMoneyLabel()
    {
        GameObject moneyLabel = GameObject.Find("MoneyLabel");
        if (moneyLabel != null)
        {
            moneyLabel.GetComponent<UILabel>().text = Singleton<SaveScore>.Instance.Money.ToString();
        }
    }

    /// <summary>
    /// Something stands in a spot: taken when it is the car, the spot's turn has come, the car is
    /// stopped and, where the spot asks, faces the spot's way.
    /// </summary>
    public void CarInParkingSpot(ParkingSpotTrigger _trigger, Collider _other)
    {
        Rigidbody car = CarBody(_other);
        Level level = GetLevel();
        if (car == null || ended || level == null || level.GetParkingSpotGameObject(TimesParked) != _trigger.gameObject)
        {
            return;
        }
        if (car.velocity.magnitude > StoppedSpeed)
        {
            return;
        }
        if (_trigger.CarShouldBeFacingTheSameDirection &&
            !UtilityFunctions.RoughlyEqualRotations(car.transform.eulerAngles, _trigger.transform.eulerAngles, FacingTolerance, false, true, false))
        {
            return;
        }
        ParkingSpot spot = level.TheParkingSpots[TimesParked];
        SpotReached(spot, car);
        points += spot.Points;
        Singleton<SaveScore>.Instance.current_score = points;
        TimesParked++;
        if (TimesParked >= level.TheParkingSpots.Length)
        {
            FinishLevel();
        }
        else
        {
            ShowNextSpot();
        }
    }

    public void StarCollected(GameObject _star, Collider _other)
    {
        if (!ended && CarBody(_other) != null)
        {
            Singleton<SaveScore>.Instance.AddStar(1);
            _star.SetActive(false);
        }
    }

    /// <summary>
    /// The car hit something: one of the current level's obstacles fails the level.
    /// </summary>
    public void CarCollided(GameObject _other)
    {
        if (ended)
        {
            return;
        }
        string obstacles = "Obstacles_" + (Singleton<SaveScore>.Instance.current_lvl - 1);
        for (Transform t = _other.transform; t != null; t = t.parent)
        {
            if (t.name == obstacles)
            {
                Singleton<SaveScore>.Instance.level_failed = true;
                Singleton<SaveScore>.Instance.TotalCarCrash++;
                EndLevel(GameManager.GameState.INGAME_LEVEL_FAILED);
                return;
            }
        }
    }
    #endregion
    #region private methods
    /// <summary>
    /// The rigidbody of the player's car when the collider is part of it, else null.
    /// </summary>
    private static Rigidbody CarBody(Collider _other)
    {
        Rigidbody body = _other.attachedRigidbody;
        return body != null && body.GetComponent<CarUserControl>() != null ? body : null;
    }

    /// <summary>
    /// What happens with the spot's interactive objects when the car is taken there.
    /// </summary>
    protected abstract void SpotReached(ParkingSpot _spot, Rigidbody _car);

    private void ShowNextSpot()
    {
        Level level = GetLevel();
        if (level == null)
        {
            return;
        }
        shownSpot = TimesParked;
        for (int i = 0; i < level.TheParkingSpots.Length; i++)
        {
            UtilityFunctions.ChangeActiveState(level.GetParkingSpotGameObject(i), i == TimesParked);
        }
        GameObject next = level.GetParkingSpotGameObject(TimesParked);
        if (theArrow != null && next != null)
        {
            theArrow.Target = next.transform;
        }
    }

    /// <summary>
    /// The score gets 10% a star; the next level is unlocked.
    /// </summary>
    private void FinishLevel()
    {
        SaveScore save = Singleton<SaveScore>.Instance;
        save.current_score = Mathf.RoundToInt(points * (1f + 0.1f * save.StarsCollected));
        save.level_comp = true;
        save.SaveProgress();
        EndLevel(save.current_lvl == 25 ? GameManager.GameState.INGAME_GAME_COMPLETE : GameManager.GameState.INGAME_LEVEL_COMPLETE);
    }

    private void EndLevel(GameManager.GameState _state)
    {
        ended = true;
        Singleton<GameManager>.Instance.SwitchToSelectedGameState(_state);
        MainCarScript car = FindObjectOfType<MainCarScript>();
        if (car != null)
        {
            car.CarRigidBody.velocity = Vector3.zero;
            car.CarFunction(false);
        }
        LevelComplete levelComplete = FindObjectOfType<LevelComplete>();
        if (levelComplete != null)
        {
            levelComplete.ShowGameOverScreen();
        }
        Singleton<MainManager>.Instance.ShowAd();
    }
    #endregion
}
