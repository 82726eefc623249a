/*
 * Builds parking levels in the editor from marker objects tagged NewParkingSpot, Coin and
 * TrailerSpot. Ticking CreateLevelsNOW lets OnDrawGizmos set up the LevelManager hierarchy through
 * Reset or GetParents. Generate then collects the markers and calls AddLevel for each level index,
 * and SetObjectsInactive may hide the markers afterwards. AddLevel copies the marker lists into
 * per-level unused lists, picks one spot for each entry of generalBehaviorParkingSpots, places
 * stars and obstacles on what is left, and stores the Level in the manager's LevelArray.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelGenerator : MonoBehaviour
{
    private BaseParkingLevelManager theLevelManager;
    private GameObject parkingSpotsParent;
    private GameObject levelObjects;

    [SerializeField]
    private GameObject parkingSpotPrefab;
    [SerializeField]
    private GameObject starPrefab;
    [SerializeField]
    private GameObject[] shortObstacles;
    [SerializeField]
    private GameObject[] longObstacles;
    [SerializeField]
    private GameObject levelManager;
    /// <summary>
    /// There is one entry per parking phase. Generate copies the array length into timesToPark, so
    /// the array order is the phase order of every level.
    /// </summary>
    [SerializeField]
    private GeneralBehavior[] generalBehaviorParkingSpots;
    /// <summary>
    /// CheckIfWithinDistance uses this as its lower bound. With the default infinite maximum, it is
    /// the only limit on the distance between a spot and its reference.
    /// </summary>
    [SerializeField]
    private float minimalDistanceToTravel;

    /// <summary>
    /// Index of the first level Generate builds; negative values are raised to 0.
    /// </summary>
    public int StartCreatingFromLevel;
    /// <summary>
    /// Works as an inspector button: OnDrawGizmos clears it and runs generation once each time it
    /// is set.
    /// </summary>
    public bool CreateLevelsNOW;

    [SerializeField]
    private float maximalDistanceToTravel = float.PositiveInfinity;

    /// <summary>
    /// Generate overwrites this with generalBehaviorParkingSpots.Length before any level is built.
    /// </summary>
    private int timesToPark = 3;

    [SerializeField]
    private int amountOfCoinsToSpawn = 4;
    [SerializeField]
    private int amountOfObstaclesToSpawn = 10;

    public int AmountOfLevelsToCreate = 25;

    /// <summary>
    /// When true, generation first destroys the existing levelManager object, so its whole
    /// hierarchy is rebuilt.
    /// </summary>
    [SerializeField]
    private bool resetAll = true;
    /// <summary>
    /// When false, SetObjectsInactive hides the marker objects after generation; when true they are
    /// left as they are.
    /// </summary>
    [SerializeField]
    private bool SetObjectsManuallyInactive = true;

    /// <summary>
    /// The possible* lists hold every marker found in the scene. The unUsed* lists are per-level
    /// copies that shrink as markers are taken.
    /// </summary>
    private List<Transform> possibleSpots = new List<Transform>();
    private List<Transform> unUsedSpots = new List<Transform>();
    private List<Transform> possibleCoinSpots = new List<Transform>();
    private List<Transform> unUsedCoinSpots = new List<Transform>();
    private List<Transform> possibleTrailerSpots = new List<Transform>();
    private List<Transform> unUsedTrailerSpots = new List<Transform>();

    /// <summary>
    /// Refills the possible* lists from tags. Coin markers are collected only when a star prefab is
    /// assigned, so without one possibleCoinSpots stays empty.
    /// </summary>
    private void SearchForPossibleSpots()
    {
        possibleSpots.Clear();
        possibleCoinSpots.Clear();
        possibleTrailerSpots.Clear();

        foreach (GameObject spot in GameObject.FindGameObjectsWithTag("NewParkingSpot"))
        {
            possibleSpots.Add(spot.transform);
        }

        if (starPrefab != null)
        {
            foreach (GameObject coinSpot in GameObject.FindGameObjectsWithTag("Coin"))
            {
                possibleCoinSpots.Add(coinSpot.transform);
            }
        }

        foreach (GameObject trailerSpot in GameObject.FindGameObjectsWithTag("TrailerSpot"))
        {
            possibleTrailerSpots.Add(trailerSpot.transform);
        }
    }

    /// <summary>
    /// Builds level levelNumber and writes it into theLevelManager.LevelArray; nothing is built
    /// when parkingSpotPrefab is null.
    /// </summary>
    private void AddLevel(int levelNumber)
    {
        Debug.Log("activated");
        if (parkingSpotPrefab != null)
        {
            // Fresh copies for each level let every level draw from all markers, while a spot
            // stays unique inside one level.
            unUsedSpots = new List<Transform>(possibleSpots);
            unUsedCoinSpots = new List<Transform>(possibleCoinSpots);
            unUsedTrailerSpots = new List<Transform>(possibleTrailerSpots);

            Level level = new Level();
            level.TheParkingSpots = new ParkingSpot[timesToPark];

            // Each phase instantiates a spot, links its trigger to the level manager and positions
            // it according to that phase's behaviour.
            for (int phase = 0; phase < timesToPark; phase++)
            {
                ParkingSpot parkingSpot = new ParkingSpot();
                GameObject spot = (GameObject)Instantiate(parkingSpotPrefab);
                spot.name = "parking_spot_" + levelNumber + "_" + phase;
                spot.transform.parent = parkingSpotsParent.transform;

                ParkingSpotTrigger trigger = UtilityFunctions.ForceComponent<ParkingSpotTrigger>(spot);
                trigger.theLevelManager = theLevelManager;

                switch (generalBehaviorParkingSpots[phase])
                {
                    case GeneralBehavior.Park:
                        MakeNormalParkingSpot(ref parkingSpot, ref trigger, ref spot, level, levelNumber, phase);
                        break;

                    // The spot takes the trailer marker's rotation and the position of its child
                    // named ParkingSpot, or the marker's own position if that child is missing.
                    // The car must face the same way to trigger it.
                    case GeneralBehavior.Hook_On_Trailer:
                    {
                        if (possibleTrailerSpots.Count <= 0)
                        {
                            Debug.LogError("You didnt make any trailer spots. Trailer Spots are tagged with the 'TrailerSpot' Tag.");
                        }
                        parkingSpot.BehaviourInteractiveObject = ParkingSpot.behaviourObject.Hook_On_Trailer;
                        Transform trailer = GetTrailerPosition(level, levelNumber, phase);
                        trigger.CarShouldBeFacingTheSameDirection = true;
                        parkingSpot.InteractiveObjects = new GameObject[] { trailer.gameObject };
                        spot.transform.eulerAngles = trailer.eulerAngles;

                        Transform trailerParkingSpot = trailer.Find("ParkingSpot");
                        if (trailerParkingSpot != null)
                        {
                            spot.transform.position = trailerParkingSpot.position;
                        }
                        else
                        {
                            spot.transform.position = trailer.position;
                        }
                        break;
                    }

                    case GeneralBehavior.Hook_Off_Trailer:
                    {
                        if (possibleTrailerSpots.Count <= 0)
                        {
                            Debug.LogError("You didnt make any trailer spots. Trailer Spots are tagged with the 'TrailerSpot' Tag.");
                        }

                        ParkingSpot hookOnSpot = null;
                        // Searches backwards for the latest Hook_On_Trailer phase: for {Park,
                        // Hook_On_Trailer, Hook_Off_Trailer}, phase 2 finds phase 1.
                        for (int previousPhase = phase - 1; previousPhase >= 0; previousPhase--)
                        {
                            if (level.TheParkingSpots[previousPhase].BehaviourInteractiveObject == ParkingSpot.behaviourObject.Hook_On_Trailer)
                            {
                                hookOnSpot = level.TheParkingSpots[previousPhase];
                                break;
                            }
                        }

                        if (hookOnSpot != null)
                        {
                            parkingSpot.BehaviourInteractiveObject = ParkingSpot.behaviourObject.Hook_Off_Trailer;
                            trigger.CarShouldBeFacingTheSameDirection = true;
                            // The unhooking phase reuses the hooked trailer object as its
                            // interactive object, but GetTrailerPosition gives it a new trailer
                            // marker for its own place.
                            parkingSpot.InteractiveObjects = hookOnSpot.InteractiveObjects;
                            Transform trailer = GetTrailerPosition(level, levelNumber, phase);
                            spot.transform.eulerAngles = trailer.eulerAngles;

                            Transform trailerParkingSpot = trailer.Find("ParkingSpot");
                            if (trailerParkingSpot != null)
                            {
                                spot.transform.position = trailerParkingSpot.position;
                            }
                            else
                            {
                                spot.transform.position = trailer.position;
                            }
                        }
                        else
                        {
                            Debug.LogWarning("You have decided to hook off a trailer before hooking a trailer on. This is impossible.");
                            // Without an earlier hook-on phase, this phase falls back to an
                            // ordinary parking spot.
                            MakeNormalParkingSpot(ref parkingSpot, ref trigger, ref spot, level, levelNumber, phase);
                        }
                        break;
                    }
                }

                parkingSpot.TheParkingSpot = spot;
                level.TheParkingSpots[phase] = parkingSpot;
            }

            // A LevelObjects_N parent is made only when coins or obstacles are requested.
            if (amountOfCoinsToSpawn > 0 || amountOfObstaclesToSpawn > 0)
            {
                GameObject levelObjectsParent = new GameObject();
                levelObjectsParent.name = "LevelObjects_" + levelNumber;
                levelObjectsParent.transform.parent = levelObjects.transform;

                if (amountOfCoinsToSpawn > 0)
                {
                    if (possibleCoinSpots.Count > 0)
                    {
                        if (starPrefab != null)
                        {
                            GameObject starsParent = new GameObject();
                            starsParent.name = "Stars_" + levelNumber;
                            starsParent.transform.parent = levelObjectsParent.transform;

                            // Stars are created inactive. GetCoinPosition must run after the phase
                            // loop, because it reads a random filled entry of TheParkingSpots.
                            level.Stars = new GameObject[amountOfCoinsToSpawn];
                            for (int starIndex = 0; starIndex < amountOfCoinsToSpawn; starIndex++)
                            {
                                GameObject star = (GameObject)Instantiate(starPrefab);
                                star.name = "star_" + levelNumber + "_" + starIndex;
                                star.transform.parent = starsParent.transform;

                                StarTrigger starTrigger = UtilityFunctions.ForceComponent<StarTrigger>(star);
                                starTrigger.theLevelManager = theLevelManager;

                                Transform coinSpot = GetCoinPosition(level, levelNumber, starIndex);
                                star.transform.position = coinSpot.position;
                                star.transform.eulerAngles = coinSpot.eulerAngles;

                                level.Stars[starIndex] = star;
                                star.SetActive(false);
                            }
                        }
                        else
                        {
                            Debug.LogWarning("You didnt assign a coin/star prefab.");
                        }
                    }
                    else
                    {
                        Debug.LogWarning("You didnt make any possible coin spots. Possible Coin Spots are tagged with the 'Coin' tag.");
                    }
                }

                if (amountOfObstaclesToSpawn > 0)
                {
                    int shortObstacleCount = shortObstacles.Length;
                    int longObstacleCount = longObstacles.Length;

                    if (shortObstacleCount > 0 || longObstacleCount > 0)
                    {
                        GameObject obstaclesParent = new GameObject();
                        obstaclesParent.name = "Obstacles_" + levelNumber;
                        obstaclesParent.transform.parent = levelObjectsParent.transform;

                        int spawnedObstacles = 0;
                        // Obstacles use only the markers left after this level's parking spots
                        // were chosen: short obstacles take parking spot markers, long ones take
                        // trailer markers.
                        int shortSpotsLeft = unUsedSpots.Count;
                        int longSpotsLeft = unUsedTrailerSpots.Count;
                        bool canPlaceShort = shortObstacleCount > 0 && shortSpotsLeft > 0;
                        bool canPlaceLong = longObstacleCount > 0 && longSpotsLeft > 0;

                        // Stops when the requested count is reached or both marker kinds run out.
                        // With 10 requested, 4 free spot markers and 2 free trailer markers, at
                        // most 6 obstacles are placed.
                        while ((canPlaceShort || canPlaceLong) && spawnedObstacles < amountOfObstaclesToSpawn)
                        {
                            int obstacleKind;
                            if (canPlaceShort)
                            {
                                // Random.Range(1, 3) on ints yields 1 or 2, so short and long have
                                // equal chance when both are possible.
                                obstacleKind = canPlaceLong ? Random.Range(1, 3) : 1;
                            }
                            else
                            {
                                obstacleKind = 2;
                            }

                            GameObject obstacle = null;
                            Transform obstacleSpot;
                            switch (obstacleKind)
                            {
                                case 1:
                                    obstacle = (GameObject)Instantiate(shortObstacles[Random.Range(0, shortObstacleCount)]);
                                    obstacle.transform.parent = obstaclesParent.transform;
                                    obstacleSpot = unUsedSpots[Random.Range(0, shortSpotsLeft)];
                                    // shortSpotsLeft is kept equal to unUsedSpots.Count, so the
                                    // next random index stays in range after the removal.
                                    shortSpotsLeft--;
                                    unUsedSpots.Remove(obstacleSpot);
                                    obstacle.transform.position = obstacleSpot.position;
                                    obstacle.transform.eulerAngles = obstacleSpot.eulerAngles;
                                    canPlaceShort = shortObstacleCount > 0 && shortSpotsLeft > 0;
                                    break;

                                case 2:
                                    obstacle = (GameObject)Instantiate(longObstacles[Random.Range(0, longObstacleCount)]);
                                    obstacle.transform.parent = obstaclesParent.transform;
                                    obstacleSpot = unUsedTrailerSpots[Random.Range(0, longSpotsLeft)];
                                    longSpotsLeft--;
                                    unUsedTrailerSpots.Remove(obstacleSpot);
                                    obstacle.transform.position = obstacleSpot.position;
                                    obstacle.transform.eulerAngles = obstacleSpot.eulerAngles;
                                    canPlaceLong = longObstacleCount > 0 && longSpotsLeft > 0;
                                    break;
                            }

                            if (obstacle != null)
                            {
                                // flip is 0 or 1, so each obstacle either stays as placed or turns
                                // 180 degrees around Y.
                                int flip = Random.Range(0, 2);
                                obstacle.transform.eulerAngles += new Vector3(0f, 180 * flip, 0f);
                            }

                            spawnedObstacles++;
                        }
                    }
                    else
                    {
                        Debug.LogWarning("You didnt assign any obstacles. Assign long obstacles (such as busses) to the longobstacle array, and short obstacles (like regular cars) to the shortobstacle array.");
                    }
                }
            }

            theLevelManager.LevelArray[levelNumber] = level;
        }
    }

    /// <summary>
    /// Places a plain phase on an unused parking spot marker and clears any interactive behaviour.
    /// An empty marker list is logged as an error before the lookup runs.
    /// </summary>
    private void MakeNormalParkingSpot(ref ParkingSpot _theParkingSpot, ref ParkingSpotTrigger _theParkingSpotTrigger, ref GameObject _theSpot, Level _currentLevel, int _levelNumber, int _levelPhase)
    {
        if (possibleSpots.Count <= 0)
        {
            Debug.LogError("You didnt make any parking spots. Parking Spots are tagged with the 'NewParkingSpot' Tag.");
        }
        _theParkingSpot.BehaviourInteractiveObject = ParkingSpot.behaviourObject.None;
        Transform spotPosition = GetNormalParkingSpotPosition(_currentLevel, _levelNumber, _levelPhase);
        _theParkingSpotTrigger.CarShouldBeFacingTheSameDirection = false;
        _theSpot.transform.position = spotPosition.position;
        _theSpot.transform.eulerAngles = spotPosition.eulerAngles;
    }

    /// <summary>
    /// Returns true when the distance lies between minimalDistanceToTravel and
    /// maximalDistanceToTravel inclusive. Positions that RoughlyEqual reports as equal with 0.125f
    /// and 3 are rejected first. With a minimum of 10, a distance of 12 passes and 8 fails.
    /// </summary>
    private bool CheckIfWithinDistance(Transform _transform, Transform compareTransform)
    {
        if (UtilityFunctions.RoughlyEqual(_transform.position, compareTransform.position, 0.125f, 3))
        {
            return false;
        }
        float distance = Vector3.Distance(_transform.position, compareTransform.position);
        return distance >= minimalDistanceToTravel && distance <= maximalDistanceToTravel;
    }

    /// <summary>
    /// From phase 1 on, prefers unused markers at a valid distance from the previous phase's spot.
    /// Phase 0, or a phase with no candidate in range, takes any unused marker. Only an empty
    /// unused list falls back to any marker at all, possibly one already used.
    /// </summary>
    private Transform GetNormalParkingSpotPosition(Level _level, int _levelNumber, int _levelPhase)
    {
        Transform chosen = null;
        if (unUsedSpots.Count > 0)
        {
            List<Transform> candidates = new List<Transform>();
            if (_levelPhase > 0)
            {
                Transform previousSpot = _level.TheParkingSpots[_levelPhase - 1].TheParkingSpot.transform;
                for (int i = unUsedSpots.Count - 1; i >= 0; i--)
                {
                    Transform candidate = unUsedSpots[i];
                    if (CheckIfWithinDistance(candidate, previousSpot))
                    {
                        candidates.Add(candidate);
                    }
                }
            }

            if (candidates.Count == 0)
            {
                chosen = unUsedSpots[Random.Range(0, unUsedSpots.Count)];
            }
            else
            {
                chosen = candidates[Random.Range(0, candidates.Count)];
            }
        }

        if (chosen != null)
        {
            unUsedSpots.Remove(chosen);
        }
        else
        {
            Debug.LogWarning("The parking spot of level: " + _levelNumber + ", parkingspot: " + _levelPhase + " is placed at random.");
            chosen = possibleSpots[Random.Range(0, possibleSpots.Count)];
        }
        return chosen;
    }

    /// <summary>
    /// Uses the same selection as GetNormalParkingSpotPosition, but over trailer markers, measured
    /// from the previous phase's spot.
    /// </summary>
    private Transform GetTrailerPosition(Level _level, int _levelNumber, int _levelPhase)
    {
        Transform chosen = null;
        if (unUsedTrailerSpots.Count > 0)
        {
            List<Transform> candidates = new List<Transform>();
            if (_levelPhase > 0)
            {
                Transform previousSpot = _level.TheParkingSpots[_levelPhase - 1].TheParkingSpot.transform;
                for (int i = unUsedTrailerSpots.Count - 1; i >= 0; i--)
                {
                    Transform candidate = unUsedTrailerSpots[i];
                    if (CheckIfWithinDistance(candidate, previousSpot))
                    {
                        candidates.Add(candidate);
                    }
                }
            }

            if (candidates.Count == 0)
            {
                chosen = unUsedTrailerSpots[Random.Range(0, unUsedTrailerSpots.Count)];
            }
            else
            {
                chosen = candidates[Random.Range(0, candidates.Count)];
            }
        }

        if (chosen != null)
        {
            unUsedTrailerSpots.Remove(chosen);
        }
        else
        {
            Debug.LogWarning("The trailer spot of level: " + _levelNumber + ", parkingspot: " + _levelPhase + " is placed at random.");
            chosen = possibleTrailerSpots[Random.Range(0, possibleTrailerSpots.Count)];
        }
        return chosen;
    }

    /// <summary>
    /// Measures candidates from one randomly chosen parking spot of the level, so each coin lands
    /// at a valid distance from some spot rather than from a fixed one.
    /// </summary>
    private Transform GetCoinPosition(Level _level, int _levelNumber, int coinNumber)
    {
        Transform chosen = null;
        if (unUsedCoinSpots.Count > 0)
        {
            List<Transform> candidates = new List<Transform>();
            int referenceIndex = Random.Range(0, _level.TheParkingSpots.Length);
            Transform referenceSpot = _level.TheParkingSpots[referenceIndex].TheParkingSpot.transform;
            for (int i = unUsedCoinSpots.Count - 1; i >= 0; i--)
            {
                Transform candidate = unUsedCoinSpots[i];
                if (CheckIfWithinDistance(candidate, referenceSpot))
                {
                    candidates.Add(candidate);
                }
            }

            if (candidates.Count == 0)
            {
                chosen = unUsedCoinSpots[Random.Range(0, unUsedCoinSpots.Count)];
            }
            else
            {
                chosen = candidates[Random.Range(0, candidates.Count)];
            }
        }

        if (chosen != null)
        {
            unUsedCoinSpots.Remove(chosen);
        }
        else
        {
            chosen = possibleCoinSpots[Random.Range(0, possibleCoinSpots.Count)];
            Debug.LogWarning("Coin: " + coinNumber + " of level: " + _levelNumber + " is placed at random.");
        }
        return chosen;
    }

    /// <summary>
    /// Trailer markers stay active because they serve as the trailer objects of hook phases; only
    /// their ParkingSpot child is hidden.
    /// </summary>
    private void SetObjectsInactive()
    {
        if (!SetObjectsManuallyInactive)
        {
            foreach (Transform spot in possibleSpots)
            {
                UtilityFunctions.ChangeActiveState(spot.gameObject, false);
            }
            foreach (Transform coinSpot in possibleCoinSpots)
            {
                UtilityFunctions.ChangeActiveState(coinSpot.gameObject, false);
            }
            foreach (Transform trailerSpot in possibleTrailerSpots)
            {
                Transform trailerParkingSpot = trailerSpot.Find("ParkingSpot");
                if (trailerParkingSpot != null)
                {
                    UtilityFunctions.ChangeActiveState(trailerParkingSpot.gameObject, false);
                }
            }
        }
    }

    /// <summary>
    /// Destroying levelManager also removes its ParkingSpots and LevelObjects children and the
    /// stored levels, so GetParents then rebuilds the whole hierarchy from scratch.
    /// </summary>
    private void Reset()
    {
        if (levelManager != null)
        {
            DestroyImmediate(levelManager);
        }
        GetParents();
    }

    /// <summary>
    /// Each reference is filled only when null, so with resetAll off new levels are added under the
    /// existing parents.
    /// </summary>
    private void GetParents()
    {
        if (levelManager == null)
        {
            levelManager = UtilityFunctions.ForceGameObject("LevelManager");
        }
        if (theLevelManager == null)
        {
            theLevelManager = UtilityFunctions.ForceComponent<TruckParking>(levelManager);
        }
        if (parkingSpotsParent == null)
        {
            parkingSpotsParent = UtilityFunctions.ForceGameObject("ParkingSpots");
            parkingSpotsParent.transform.parent = levelManager.transform;
        }
        if (levelObjects == null)
        {
            levelObjects = UtilityFunctions.ForceGameObject("LevelObjects");
            levelObjects.transform.parent = levelManager.transform;
        }
    }

    private void Generate()
    {
        timesToPark = generalBehaviorParkingSpots.Length;
        SearchForPossibleSpots();

        int levelNumber = StartCreatingFromLevel;
        // lastLevel is capped at 25: starting at 20 with 25 levels builds indices 20 to 24. The
        // clamp of a negative start happens after this, so a start of -3 with 5 levels builds only
        // 0 and 1.
        int lastLevel = levelNumber + AmountOfLevelsToCreate < 25 ? levelNumber + AmountOfLevelsToCreate : 25;
        if (levelNumber < 0)
        {
            levelNumber = 0;
        }
        for (; levelNumber < lastLevel; levelNumber++)
        {
            AddLevel(levelNumber);
        }
    }

    /// <summary>
    /// Runs in the editor whenever gizmos are drawn, so the CreateLevelsNOW toggle can trigger
    /// generation without play mode.
    /// </summary>
    private void OnDrawGizmos()
    {
        if (CreateLevelsNOW)
        {
            // Cleared before generating so the next gizmo redraw does not build the levels again.
            CreateLevelsNOW = false;
            if (resetAll)
            {
                Reset();
            }
            else
            {
                GetParents();
            }
            Generate();
            SetObjectsInactive();
        }
    }

    private enum GeneralBehavior
    {
        Park,
        Hook_On_Trailer,
        Hook_Off_Trailer
    }
}
