/*
 * Drives the level-finish, level-failed, game-complete and pause overlays. SwitchScreens shows the
 * overlay that matches GameManager's state, and ShowGameOverScreen opens a result screen from
 * SaveScore's level_comp and level_failed flags. While a result screen is active and clicks are
 * locked, Update runs a score tally on the SC_ labels in half-second steps and then unlocks input.
 * Once input is unlocked, Update raycasts each left click through the UICamera and acts on the hit
 * object's name: loading scenes, starting purchases, running the skip-level dialog or opening more
 * games. ResetText runs on every enable, clearing the labels and the tally so the sequence starts
 * again.
 */
using UnityEngine;

public class LevelComplete : MonoBehaviour
{
	private GameObject UI_target;

	private GameObject LimitedOffer;

	[SerializeField]
	private GameObject GameCompleteScreen;

	[SerializeField]
	private GameObject LevelFinishScreen;

	[SerializeField]
	private GameObject LevelFailedScreen;

	[SerializeField]
	private GameObject PauseScreen;

	/// <summary>
	/// Input gate. ResetText sets it false, and only step 5 of the tally sets it true again. Update
	/// handles clicks only while it is true.
	/// </summary>
	private bool CanClick;

	/// <summary>
	/// Tally step counter, advanced once every half second. Step 1 shows the game score, step 2 the
	/// star or crash line, step 3 the total, and step 5 unlocks clicks.
	/// </summary>
	private int SC_Count;

	private float SC_Timer;

	[SerializeField]
	private GameObject AYS;

	/// <summary>
	/// Skip_btn sets this when it opens the confirmation dialog. AYS_Yes does nothing unless it is
	/// set, and AYS_No clears it.
	/// </summary>
	private bool SkipButtonPressed;

	/// <summary>
	/// True when the dialog opened with no bought skips. In that case AYS_Yes starts a purchase
	/// instead of skipping.
	/// </summary>
	private bool NotOwned;

	/// <summary>
	/// Counts up to 3 seconds, then AllowMoreGamesButton becomes true. Nothing here resets either
	/// one, so more_btn is ignored only during the first 3 seconds of updates.
	/// </summary>
	private float MG_Timer;

	private bool AllowMoreGamesButton;

	/// <summary>
	/// ShowMovie looks this up by name and keeps it for later calls.
	/// </summary>
	private BaseParkingLevelManager myBaseParkingLevelManager = null;

	private void Start()
	{
		this.SwitchScreens();
	}

	/// <summary>
	/// Shows at most one of the four screens, chosen by GameManager's state. Each listed state
	/// marks SaveScore as showing a pop-up; any other state hides all four screens and sets
	/// NoPopUp.
	/// </summary>
	public void SwitchScreens()
	{
		switch (Singleton<GameManager>.Instance.CurrentGameState)
		{
		case GameManager.GameState.INGAME_GAME_COMPLETE:
		{
			UtilityFunctions.ChangeActiveState(this.GameCompleteScreen, true);
			UtilityFunctions.ChangeActiveState(this.LevelFinishScreen, false);
			UtilityFunctions.ChangeActiveState(this.LevelFailedScreen, false);
			UtilityFunctions.ChangeActiveState(this.PauseScreen, false);
			Singleton<SaveScore>.Instance.SetPopUp(SaveScore.PopUpState.ShowingPopUp);
			break;
		}
		case GameManager.GameState.INGAME_LEVEL_COMPLETE:
		{
			UtilityFunctions.ChangeActiveState(this.GameCompleteScreen, false);
			UtilityFunctions.ChangeActiveState(this.LevelFinishScreen, true);
			UtilityFunctions.ChangeActiveState(this.LevelFailedScreen, false);
			UtilityFunctions.ChangeActiveState(this.PauseScreen, false);
			Singleton<SaveScore>.Instance.SetPopUp(SaveScore.PopUpState.ShowingPopUp);
			break;
		}
		case GameManager.GameState.INGAME_LEVEL_FAILED:
		{
			UtilityFunctions.ChangeActiveState(this.GameCompleteScreen, false);
			UtilityFunctions.ChangeActiveState(this.LevelFinishScreen, false);
			UtilityFunctions.ChangeActiveState(this.LevelFailedScreen, true);
			UtilityFunctions.ChangeActiveState(this.PauseScreen, false);
			Singleton<SaveScore>.Instance.SetPopUp(SaveScore.PopUpState.ShowingPopUp);
			break;
		}
		case GameManager.GameState.INGAME_PAUSE:
		{
			UtilityFunctions.ChangeActiveState(this.GameCompleteScreen, false);
			UtilityFunctions.ChangeActiveState(this.LevelFinishScreen, false);
			UtilityFunctions.ChangeActiveState(this.LevelFailedScreen, false);
			UtilityFunctions.ChangeActiveState(this.PauseScreen, true);
			Singleton<SaveScore>.Instance.SetPopUp(SaveScore.PopUpState.ShowingPopUp);
			break;
		}
		default:
		{
			UtilityFunctions.ChangeActiveState(this.GameCompleteScreen, false);
			UtilityFunctions.ChangeActiveState(this.LevelFinishScreen, false);
			UtilityFunctions.ChangeActiveState(this.LevelFailedScreen, false);
			UtilityFunctions.ChangeActiveState(this.PauseScreen, false);
			Singleton<SaveScore>.Instance.SetPopUp(SaveScore.PopUpState.NoPopUp);
			break;
		}
		}
	}

	/// <summary>
	/// Every enable restarts the tally and relocks clicks, so a reused overlay replays its score
	/// sequence.
	/// </summary>
	private void OnEnable()
	{
		this.ResetText();
	}

	private void Update()
	{
		if (!this.AllowMoreGamesButton)
		{
			this.MG_Timer += Time.deltaTime;
			if (this.MG_Timer > 3f)
			{
				this.MG_Timer = 0f;
				this.AllowMoreGamesButton = true;
			}
		}
		if (this.CanClick)
		{
			// Clicks are resolved only by the name of the hit transform, so renaming a button
			// object in the scene disconnects its handler here.
			Camera uiCamera = GameObject.Find("UICamera").camera;
			RaycastHit raycastHit;
			Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
			// Each check below compares the same hit name, so a click acts only on the branch for
			// that name.
			if (Input.GetMouseButtonDown(0) && Physics.Raycast(ray, out raycastHit))
			{
				Debug.Log(raycastHit.transform.name);
				if (raycastHit.transform.name == "LimitedBG")
				{
					// Buys pack 8 and then hides the offer panel. LimitedQuit hides the panel
					// without buying.
					Singleton<UnibillManager>.Instance.BuyPack(8);
					this.LimitedOffer = GameObject.Find("NGUI_LimitedOffer");
					if (this.LimitedOffer != null)
					{
						this.LimitedOffer.SetActive(false);
					}
				}
				if (raycastHit.transform.name == "LimitedQuit")
				{
					this.LimitedOffer = GameObject.Find("NGUI_LimitedOffer");
					if (this.LimitedOffer != null)
					{
						this.LimitedOffer.SetActive(false);
					}
				}
				// When skips are owned, this closes the dialog, rechecks achievements and calls
				// SkipLevel. When none are owned, it clears NotOwned and buys pack 7, and the
				// dialog stays open. A second Yes then takes the skip path, where SkipLevel checks
				// Bought_SkipLevel itself.
				if (raycastHit.transform.name == "AYS_Yes")
				{
					Singleton<SaveScore>.Instance.FirstTimePlaying = false;
					if (this.SkipButtonPressed)
					{
						if (!this.NotOwned)
						{
							Singleton<AudioManager>.Instance.PlayClickSound();
							this.SkipButtonPressed = false;
							this.AYS.SetActive(false);
							GameObject googleGamesManager = GameObject.Find("GoogleGamesManager");
							if (googleGamesManager != null)
							{
								googleGamesManager.GetComponent<GoogleScript>().CheckAchievements();
							}
							this.SkipLevel();
						}
						else
						{
							this.NotOwned = false;
							Singleton<UnibillManager>.Instance.BuyPack(7);
						}
					}
				}
				if (raycastHit.transform.name == "AYS_No")
				{
					Singleton<AudioManager>.Instance.PlayClickSound();
					this.AYS.SetActive(false);
					this.SkipButtonPressed = false;
					this.NotOwned = false;
				}
				if (raycastHit.transform.name == "quit_btn")
				{
					Singleton<SaveScore>.Instance.FirstTimePlaying = false;
					Singleton<AudioManager>.Instance.PlayClickSound();
					// Relocks clicks and resets the tally before the menu scene starts loading.
					this.ResetText();
					Singleton<SaveScore>.Instance.NextScene = Constants.MENU_SCREEN_SCENE_NUMBER;
					LoadingScreen.TheLoadingScreen.CloseForLoadingNewScene();
				}
				// Skip is offered only after a failed level. The text depends on Bought_SkipLevel:
				// 1 gives "1 more time", 3 gives "3 more times", and 0 or less sets NotOwned and
				// offers to buy 5.
				if (Singleton<SaveScore>.Instance.level_failed && raycastHit.transform.name == "Skip_btn")
				{
					Singleton<AudioManager>.Instance.PlayClickSound();
					this.AYS.SetActive(true);
					this.SkipButtonPressed = true;
					if (Singleton<SaveScore>.Instance.Bought_SkipLevel >= 1)
					{
						this.AYS.transform.Find("aysbg").transform.Find("Label1").GetComponent<UILabel>().text = "Are you sure you want to skip the level?";
						if (Singleton<SaveScore>.Instance.Bought_SkipLevel == 1)
						{
							this.AYS.transform.Find("aysbg").transform.Find("Label2").GetComponent<UILabel>().text = "You can skip " + Singleton<SaveScore>.Instance.Bought_SkipLevel + " more time.";
						}
						else
						{
							this.AYS.transform.Find("aysbg").transform.Find("Label2").GetComponent<UILabel>().text = "You can skip " + Singleton<SaveScore>.Instance.Bought_SkipLevel + " more times.";
						}
					}
					else
					{
						this.NotOwned = true;
						this.AYS.transform.Find("aysbg").transform.Find("Label1").GetComponent<UILabel>().text = "You cannot skip the level";
						this.AYS.transform.Find("aysbg").transform.Find("Label2").GetComponent<UILabel>().text = "Would you like to buy 5?";
					}
				}
				// These are the result-screen buttons. When neither result flag is set, only
				// reset_btn is handled.
				if (Singleton<SaveScore>.Instance.level_comp || Singleton<SaveScore>.Instance.level_failed)
				{
					// more_btn also waits for AllowMoreGamesButton, so clicks in the first 3
					// seconds are ignored.
					if (raycastHit.transform.name == "more_btn" && this.AllowMoreGamesButton)
					{
						Singleton<AudioManager>.Instance.PlayClickSound();
						Singleton<SaveScore>.Instance.more_games_fun();
					}
					if (raycastHit.transform.name == "select_btn")
					{
						Singleton<SaveScore>.Instance.FirstTimePlaying = false;
						Singleton<AudioManager>.Instance.PlayClickSound();
						// select_btn and customize_btn clear both result flags before leaving the
						// level.
						Singleton<SaveScore>.Instance.level_failed = false;
						Singleton<SaveScore>.Instance.level_comp = false;
						Singleton<SaveScore>.Instance.NextScene = Constants.LEVEL_SELECTION_SCENE_NUMBER;
						LoadingScreen.TheLoadingScreen.CloseForLoadingNewScene();
					}
					if (raycastHit.transform.name == "customize_btn")
					{
						Singleton<SaveScore>.Instance.FirstTimePlaying = false;
						Singleton<AudioManager>.Instance.PlayClickSound();
						Singleton<SaveScore>.Instance.level_failed = false;
						Singleton<SaveScore>.Instance.level_comp = false;
						Singleton<SaveScore>.Instance.NextScene = Constants.CUSTOMIZE_MENU_SCENE_NUMBER;
						LoadingScreen.TheLoadingScreen.CloseForLoadingNewScene();
					}
					// Below level 25, next_btn increments current_lvl and reloads the current
					// scene. At level 25 the button does nothing.
					if (raycastHit.transform.name == "next_btn" && Singleton<SaveScore>.Instance.current_lvl < 25)
					{
						Singleton<AudioManager>.Instance.PlayClickSound();
						Singleton<SaveScore>.Instance.FirstTimePlaying = false;
						Singleton<SaveScore>.Instance.level_failed = false;
						Singleton<SaveScore>.Instance.level_comp = false;
						Singleton<SaveScore>.Instance.current_lvl++;
						Singleton<SaveScore>.Instance.NextScene = Singleton<SaveScore>.Instance.CurrentScene;
						LoadingScreen.TheLoadingScreen.CloseForLoadingNewScene();
					}
					// Replay reloads the scene but leaves level_comp, level_failed and current_lvl
					// unchanged.
					if (raycastHit.transform.name == "replay_btn")
					{
						Singleton<AudioManager>.Instance.PlayClickSound();
						Singleton<SaveScore>.Instance.NextScene = Singleton<SaveScore>.Instance.CurrentScene;
						LoadingScreen.TheLoadingScreen.CloseForLoadingNewScene();
					}
				}
				else if (raycastHit.transform.name == "reset_btn")
				{
					Singleton<AudioManager>.Instance.PlayClickSound();
					Singleton<SaveScore>.Instance.NextScene = Singleton<SaveScore>.Instance.CurrentScene;
					LoadingScreen.TheLoadingScreen.CloseForLoadingNewScene();
				}
			}
		}
		else if (this.LevelFailedScreen.activeSelf || this.LevelFinishScreen.activeSelf || this.GameCompleteScreen.activeSelf)
		{
			// The tally runs only while clicks are locked and a result screen is active. Each step
			// fires once SC_Timer passes 0.5 seconds.
			if (Singleton<SaveScore>.Instance.level_comp || Singleton<SaveScore>.Instance.level_failed)
			{
				GameObject starLabel = GameObject.Find("SC_Star");
				GameObject crashLabel = GameObject.Find("SC_Crash");
				// Until the first step, the star label shows zero out of TotalStars.
				if (this.SC_Count == 0 && starLabel != null)
				{
					starLabel.GetComponent<UILabel>().text = "0/" + Singleton<SaveScore>.Instance.TotalStars;
				}
				this.SC_Timer += Time.deltaTime;
				if (this.SC_Timer > 0.5f)
				{
					this.SC_Timer = 0f;
					this.SC_Count++;
					if (this.SC_Count == 1)
					{
						Singleton<AudioManager>.Instance.PlayPopSound();
						GameObject gameScoreLabel = GameObject.Find("SC_GameScore");
						if (Singleton<SaveScore>.Instance.level_comp)
						{
							// Divides out a 10% bonus per collected star. For example, a
							// current_score of 1320 with 2 stars shows ceil(1320 / 1.2) = 1100,
							// and step 3 then shows the full 1320 as the total.
							gameScoreLabel.GetComponent<UILabel>().text = Mathf.CeilToInt((float)(Singleton<SaveScore>.Instance.current_score / (1.0 + 0.1 * Singleton<SaveScore>.Instance.StarsCollected))).ToString();
						}
						else
						{
							gameScoreLabel.GetComponent<UILabel>().text = Singleton<SaveScore>.Instance.current_score.ToString();
						}
					}
					else if (this.SC_Count == 2)
					{
						Singleton<AudioManager>.Instance.PlayPopSound();
						if (Singleton<SaveScore>.Instance.level_comp)
						{
							if (Singleton<SaveScore>.Instance.StarsCollected > 0)
							{
								if (starLabel != null)
								{
									// For example, 2 of 3 stars shows "2/3 +20%".
									starLabel.GetComponent<UILabel>().text = Singleton<SaveScore>.Instance.StarsCollected + "/" + Singleton<SaveScore>.Instance.TotalStars + " +" + Singleton<SaveScore>.Instance.StarsCollected * 10 + "%";
								}
							}
							else if (starLabel != null)
							{
								starLabel.GetComponent<UILabel>().text = Singleton<SaveScore>.Instance.StarsCollected + "/" + Singleton<SaveScore>.Instance.TotalStars;
							}
						}
						else if (Singleton<SaveScore>.Instance.level_failed)
						{
							// A failed level shows a 90% cut, which matches step 3's total of a
							// tenth of the score.
							crashLabel.GetComponent<UILabel>().text = "-90%";
						}
					}
					else if (this.SC_Count == 3)
					{
						Singleton<AudioManager>.Instance.PlayPopSound();
						GameObject totalLabel = GameObject.Find("SC_Total");
						if (Singleton<SaveScore>.Instance.level_comp)
						{
							totalLabel.GetComponent<UILabel>().text = Singleton<SaveScore>.Instance.current_score.ToString();
							if (Singleton<SaveScore>.Instance.level_comp)
							{
								// Scores are saved and achievements rechecked only on a completed
								// level.
								Singleton<SaveScore>.Instance.SaveScores();
								GameObject googleGamesManager = GameObject.Find("GoogleGamesManager");
								if (googleGamesManager != null)
								{
									googleGamesManager.GetComponent<GoogleScript>().CheckAchievements();
								}
							}
							// Jumping straight to step 5 unlocks clicks 1.5 seconds in. A failed
							// level instead counts on through step 4 to step 5 and unlocks after
							// 2.5 seconds.
							this.SC_Count = 5;
							if (Singleton<SaveScore>.Instance.FirstTimePlaying)
							{
								Singleton<SaveScore>.Instance.FirstTimePlaying = false;
							}
						}
						else if (Singleton<SaveScore>.Instance.level_failed)
						{
							// Takes the floor of a tenth of the score: a score of 457 shows 45.
							totalLabel.GetComponent<UILabel>().text = Mathf.FloorToInt(Singleton<SaveScore>.Instance.current_score * 0.1f).ToString();
						}
					}
					if (this.SC_Count == 5)
					{
						// StarsCollected is cleared only after steps 1 and 2 have used it.
						Singleton<SaveScore>.Instance.StarsCollected = 0;
						this.CanClick = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// Each label is looked up by name and left alone if it is not found. The tally counters and
	/// the click lock are reset either way.
	/// </summary>
	public void ResetText()
	{
		GameObject flashbackLabel = GameObject.Find("SC_Flashback");
		GameObject gameScoreLabel = GameObject.Find("SC_GameScore");
		GameObject starLabel = GameObject.Find("SC_Star");
		GameObject totalLabel = GameObject.Find("SC_Total");
		if (flashbackLabel != null)
		{
			flashbackLabel.GetComponent<UILabel>().text = "No";
		}
		if (gameScoreLabel != null)
		{
			gameScoreLabel.GetComponent<UILabel>().text = "0";
		}
		if (starLabel != null)
		{
			starLabel.GetComponent<UILabel>().text = "0/0";
		}
		if (totalLabel != null)
		{
			totalLabel.GetComponent<UILabel>().text = "0";
		}
		this.SC_Timer = 0f;
		this.SC_Count = 0;
		this.CanClick = false;
	}

	/// <summary>
	/// Only acts when at least one skip is owned, and not on level 25, the last level. SkippingLevel
	/// runs before the current scene is reloaded.
	/// </summary>
	public void SkipLevel()
	{
		if (Singleton<SaveScore>.Instance.Bought_SkipLevel >= 1 && Singleton<SaveScore>.Instance.current_lvl < 25)
		{
			Singleton<SaveScore>.Instance.SkippingLevel();
			Singleton<SaveScore>.Instance.NextScene = Singleton<SaveScore>.Instance.CurrentScene;
			LoadingScreen.TheLoadingScreen.CloseForLoadingNewScene();
		}
	}

	/// <summary>
	/// Opens the screen that matches SaveScore's flags and starts ads on the HouseAds object, which
	/// must exist in the scene. Completing level 25 shows the game-complete screen instead of the
	/// level-finish screen, and also sets SendScore and rechecks achievements.
	/// </summary>
	public void ShowGameOverScreen()
	{
		if (Singleton<SaveScore>.Instance.level_failed)
		{
			this.LevelFailedScreen.SetActive(true);
			Singleton<SaveScore>.Instance.SetPopUp(SaveScore.PopUpState.ShowingPopUp);
			GameObject houseAds = GameObject.Find("HouseAds");
			houseAds.GetComponent<HouseAd>().StartAds();
		}
		if (Singleton<SaveScore>.Instance.level_comp)
		{
			Singleton<SaveScore>.Instance.SetPopUp(SaveScore.PopUpState.ShowingPopUp);
			if (Singleton<SaveScore>.Instance.current_lvl == 25)
			{
				this.GameCompleteScreen.SetActive(true);
				GameObject googleGamesManager = GameObject.Find("GoogleGamesManager");
				if (googleGamesManager != null)
				{
					googleGamesManager.GetComponent<GoogleScript>().SendScore = true;
					googleGamesManager.GetComponent<GoogleScript>().CheckAchievements();
				}
			}
			else
			{
				this.LevelFinishScreen.SetActive(true);
			}
			GameObject houseAds = GameObject.Find("HouseAds");
			houseAds.GetComponent<HouseAd>().StartAds();
		}
	}

	/// <summary>
	/// Does nothing if there is no rewarded-video behaviour. Otherwise it starts the video and
	/// refreshes the money label, looking up LevelManager only until one has been found.
	/// </summary>
	public void ShowMovie()
	{
		if (Singleton<MainManager>.Instance.TheSuperSonicBehaviour != null)
		{
			Singleton<MainManager>.Instance.TheSuperSonicBehaviour.ShowRewardedVideo();
			if (this.myBaseParkingLevelManager == null)
			{
				GameObject levelManager = GameObject.Find("LevelManager");
				if (levelManager != null)
				{
					this.myBaseParkingLevelManager = levelManager.GetComponent<BaseParkingLevelManager>();
				}
			}
			if (this.myBaseParkingLevelManager != null)
			{
				this.myBaseParkingLevelManager.UpdateMoneyLabel();
			}
		}
	}
}
