/*
 * Runs an in-game pause menu by raycasting each left click from the UICamera and acting on the
 * name of the collider hit. While this component is enabled it marks SaveScore as showing a pop-up
 * every frame, and resuming clears that mark and disables the component. Clicks go to one of two
 * button sets depending on whether SettingsMenu is active. A skip-level confirmation dialog (AYS)
 * relies on two flags that persist between clicks, and SetSettingsButtons mirrors the stored
 * settings onto check sprites.
 */
using UnityEngine;

public class PauseMenuScript : MonoBehaviour {

	
	
	GameObject TempCar;
	public GameObject PauseMenu;
	public GameObject SettingsMenu;
	public GameObject AYS;
	public UISprite Music_Settings_Check;
	public UISprite Sound_Settings_Check;
	public UISprite Car_Settings_Check;
	/// <summary>
	/// SkipButtonPressed makes AYS_Yes act only after Skip_btn has opened the dialog. NotOwned
	/// turns that Yes into a purchase instead of a skip, and AYS_No clears both flags.
	/// </summary>
	bool SkipButtonPressed,NotOwned;
	// Update is called once per frame
	void Update () {
		
		// This is repeated every frame while the component is enabled, so the resume path must
		// disable the component after setting NoPopUp or the next frame would overwrite it.
		Singleton<SaveScore>.Instance.SetPopUp(SaveScore.PopUpState.ShowingPopUp);
		
		Camera cam = GameObject.Find("UICamera").camera;
		RaycastHit hit;
		Ray ray = cam.ScreenPointToRay(Input.mousePosition);
		if(Input.GetMouseButtonDown(0)){
			if(Physics.Raycast(ray, out hit)){
				// The branch is chosen once per click, so a click on Settings_btn that opens the
				// panel here is not also treated as a close by the else branch. The if blocks are
				// not chained with else, but they all compare the same name, so at most one of
				// them runs.
				if(!SettingsMenu.activeSelf)
				{
					if(hit.transform.name == "Resume_btn")
					{
					
						Singleton<AudioManager>.Instance.PlayClickSound();
						Singleton<SaveScore>.Instance.UnPauseImmediately();
						Singleton<SaveScore>.Instance.SetPopUp(SaveScore.PopUpState.NoPopUp);
						PauseMenu.SetActive(false);
						// Disabling the component stops later Update calls, which keeps NoPopUp in
						// place. The rest of this block still runs, and it restores the velocity
						// stored in SaveScore.CarVel onto the car.
						this.enabled = false;
						TempCar = GameObject.Find("Car").GetComponent<MainCarScript>().MyCar;
						TempCar.rigidbody.velocity = Singleton<SaveScore>.Instance.CarVel;
					
					}
					if(hit.transform.name == "Skip_btn")
					{
						AYS.SetActive(true);
						Singleton<AudioManager>.Instance.PlayClickSound();
						// The dialog text depends on the owned count. A count of 1 gives the
						// singular sentence, 2 or more gives the plural one, and 0 or less sets
						// NotOwned and offers a purchase.
						if(Singleton<SaveScore>.Instance.Bought_SkipLevel >= 1)
						{
							AYS.transform.Find("aysbg").transform.Find("Label1").GetComponent<UILabel>().text = "Are you sure you want to skip the level?";
							if(Singleton<SaveScore>.Instance.Bought_SkipLevel == 1)
							{
								AYS.transform.Find("aysbg").transform.Find("Label2").GetComponent<UILabel>().text = "You can skip " + Singleton<SaveScore>.Instance.Bought_SkipLevel + " more time."; 
							}
							else
							{
								AYS.transform.Find("aysbg").transform.Find("Label2").GetComponent<UILabel>().text = "You can skip " + Singleton<SaveScore>.Instance.Bought_SkipLevel + " more times."; 
							}
						}
						else
						{
							NotOwned = true;
							AYS.transform.Find("aysbg").transform.Find("Label1").GetComponent<UILabel>().text = "You cannot skip the level";
							AYS.transform.Find("aysbg").transform.Find("Label2").GetComponent<UILabel>().text = "Would you like to buy 5?";
						}
					
						SkipButtonPressed = true;
					}
					if(hit.transform.name == "AYS_Yes" && SkipButtonPressed)
					{
						if(!NotOwned)
						{
							Singleton<AudioManager>.Instance.PlayClickSound();
							SkipButtonPressed = false;
							AYS.SetActive(false);
							// The used-skip total is raised before CheckAchievements is called.
							// SkipLevel on the LevelComplete component of this same object then
							// performs the skip.
							Singleton<SaveScore>.Instance.TotalSkipLevelUsed++;
							GameObject GooglePlayGames = GameObject.Find("GoogleGamesManager");
							GooglePlayGames.GetComponent<GoogleScript>().CheckAchievements();
							GetComponent<LevelComplete>().SkipLevel();
						}
						else
						{
							Singleton<AudioManager>.Instance.PlayClickSound();
							NotOwned = false;
							// Pack index 7 is the same one that the shop's Item_8 button buys.
							Singleton<UnibillManager>.Instance.BuyPack(7);
						}
					}
					if(hit.transform.name == "AYS_No" )
					{
						Singleton<AudioManager>.Instance.PlayClickSound();
						AYS.SetActive(false);
						SkipButtonPressed = false;
						NotOwned = false;
					}
					if(hit.transform.name == "select_btn")
					{
						Singleton<AudioManager>.Instance.PlayClickSound();
						// Each scene change stores the target index in SaveScore.NextScene before
						// asking the loading screen to close. Replay reuses CurrentScene to reload
						// the same level.
						Singleton<SaveScore>.Instance.NextScene = Constants.LEVEL_SELECTION_SCENE_NUMBER;
						LoadingScreen.TheLoadingScreen.CloseForLoadingNewScene();	
						
					}
					
					if(hit.transform.name == "more_btn")
					{
						Singleton<AudioManager>.Instance.PlayClickSound();
						Singleton<SaveScore>.Instance.more_games_fun();		
					}
					if(hit.transform.name == "customize_btn")
					{
						Singleton<AudioManager>.Instance.PlayClickSound();
						Singleton<SaveScore>.Instance.NextScene = Constants.CUSTOMIZE_MENU_SCENE_NUMBER;
						LoadingScreen.TheLoadingScreen.CloseForLoadingNewScene();	
						
					}
					if(hit.transform.name == "replay_btn")
					{
						Singleton<AudioManager>.Instance.PlayClickSound();
						Singleton<SaveScore>.Instance.NextScene = Singleton<SaveScore>.Instance.CurrentScene;
						LoadingScreen.TheLoadingScreen.CloseForLoadingNewScene();	
					
					}
					if(hit.transform.name == "Settings_btn")
					{
						Singleton<AudioManager>.Instance.PlayClickSound();
						SettingsMenu.SetActive(true);
						SetSettingsButtons();
					}
				}		
				else
				{
					if(hit.transform.name == "QualityButton")
					{
						Singleton<AudioManager>.Instance.PlayClickSound();
						// Each toggle maps exactly 1 to 0 and any other value, including 0, to 1.
						// AdjustVolumeSources is called for the quality toggle as well.
						Singleton<SaveScore>.Instance.QualityCar = (Singleton<SaveScore>.Instance.QualityCar == 1) ? 0:1;
						Singleton<AudioManager>.Instance.AdjustVolumeSources();
						SetSettingsButtons();
					}
					if(hit.transform.name == "MuteSound")
					{
						Singleton<AudioManager>.Instance.PlayClickSound();
						Singleton<SaveScore>.Instance.SoundEffectsVolume = (Singleton<SaveScore>.Instance.SoundEffectsVolume == 1) ? 0:1;
						Singleton<AudioManager>.Instance.AdjustVolumeSources();
						SetSettingsButtons();
					}
					if(hit.transform.name == "MuteMusic")
					{
						Singleton<AudioManager>.Instance.PlayClickSound();
						Singleton<SaveScore>.Instance.MusicVolume = (Singleton<SaveScore>.Instance.MusicVolume == 1) ? 0:1;
						Singleton<AudioManager>.Instance.AdjustVolumeSources();
						SetSettingsButtons();
					}
					if(hit.transform.name == "Settings_btn")
					{
						Singleton<AudioManager>.Instance.PlayClickSound();
						SettingsMenu.SetActive(false);
						
						
					}
					if(hit.transform.name == "DoneButton")
					{
						Singleton<AudioManager>.Instance.PlayClickSound();
						SettingsMenu.SetActive(false);
					}
					
				}
			}

		}
		
		
	}
	/// <summary>
	/// The music and sound checks appear when their volume is 0 or less, while the car check
	/// appears when QualityCar is above 0. For example, with MusicVolume 0, SoundEffectsVolume 1
	/// and QualityCar 1, the music and car checks show and the sound check is hidden.
	/// </summary>
	void SetSettingsButtons()
	{
		if(Singleton<SaveScore>.Instance.MusicVolume <= 0)
		{
			Music_Settings_Check.enabled = true;
		}
		else
		{
			Music_Settings_Check.enabled = false;
		}
		if(Singleton<SaveScore>.Instance.SoundEffectsVolume <= 0)
		{
			Sound_Settings_Check.enabled = true;
		}
		else
		{
			Sound_Settings_Check.enabled = false;
		}
		if(Singleton<SaveScore>.Instance.QualityCar > 0)
		{
			Car_Settings_Check.enabled = true;
		}
		else
		{
			Car_Settings_Check.enabled = false;
		}
		
		
	}
}
