/*
 * Runs the main menu. Start hides the settings and quit panels, fills the money label, hides a
 * first-login prompt when Google sign-in is stored or enabled, and records whether this is the
 * first launch. Update handles Escape and left clicks raycast from the UICamera. It moves between
 * the quit and settings panels, changes scenes through SaveScore.NextScene and the loading screen,
 * and applies three settings toggles that SetSettingsButtons shows on check sprites.
 */
using UnityEngine;

public class menu_script : MonoBehaviour {
	
	private GameObject UI_target;
	public GameObject SettingsMenu;
	public GameObject QuitMenu;
	public UISprite Car_Settings,Sound_Settings,Music_Settings;
	

	// Use this for initialization
	void Start () {
				
		UtilityFunctions.ChangeActiveState(SettingsMenu,false);	
		SetSettingsButtons();
		SettingsMenu.SetActive(false);
		QuitMenu.SetActive(false);
		
		
		GameObject moneyLabel = GameObject.Find("MoneyLabel");
		moneyLabel.GetComponent<UILabel>().text = Singleton<SaveScore>.Instance.Money.ToString();
		// GameObject.Find only returns active objects, so the null check covers a prompt that is
		// already hidden or absent.
		if(PlayerPrefs.GetInt("LoginGooglePlus") == 1 || Constants.USE_GOOGLE_SERVICES)
		{
			GameObject GooglePlusLogin = GameObject.Find("FirstLogin");
			if(GooglePlusLogin != null)
			{
				GooglePlusLogin.SetActive(false);
				
			}
		}
		
		// The key only exists after the first run. The first launch therefore sets
		// FirstTimePlaying to true, and every later launch sets it to false.
		if(!PlayerPrefs.HasKey("FirstPlayTutorial"))
		{
			PlayerPrefs.SetInt("FirstPlayTutorial",1);
			Singleton<SaveScore>.Instance.FirstTimePlaying = true;
		}
		else
		{
			Singleton<SaveScore>.Instance.FirstTimePlaying = false;	
		}

	}
	
	// Update is called once per frame
	void Update () {
		// Escape closes whichever panel is open, settings first, and opens the quit panel when
		// neither is open. BackButton follows the same order.
		if(Input.GetKeyDown(KeyCode.Escape)){
			Singleton<AudioManager>.Instance.PlayClickSound();
			if(SettingsMenu.activeSelf)
			{
				SettingsMenu.SetActive(false);
			}
			else if(QuitMenu.activeSelf)
			{
				QuitMenu.SetActive(false);
			}
			else
			{
				QuitMenu.SetActive(true);
			}
		}
		Camera cam = GameObject.Find("UICamera").camera;
		RaycastHit hit;
		Ray ray = cam.ScreenPointToRay(Input.mousePosition);
		
		
		if(Input.GetMouseButtonDown(0)){
			if(Physics.Raycast(ray, out hit)){
				if(hit.transform.name == "sound_btn")
				{
					Singleton<AudioManager>.Instance.PlayClickSound();
				}
				if(hit.transform.name == "play_btn")
				{
					Singleton<AudioManager>.Instance.PlayClickSound();
					if(SettingsMenu.activeSelf)
					{
						SettingsMenu.SetActive(false);
					}
					
					
					// The customize scene is used only when its index lies between 0 and
					// levelCount-1. With an index of -1, or one at or past levelCount, play goes
					// straight to level selection.
					if(Constants.CUSTOMIZE_MENU_SCENE_NUMBER > -1 && Constants.CUSTOMIZE_MENU_SCENE_NUMBER < Application.levelCount)
						Singleton<SaveScore>.Instance.NextScene = Constants.CUSTOMIZE_MENU_SCENE_NUMBER;
					else
						Singleton<SaveScore>.Instance.NextScene = Constants.LEVEL_SELECTION_SCENE_NUMBER;
					
					LoadingScreen.TheLoadingScreen.CloseForLoadingNewScene();					
				}
				if(hit.transform.name == "more_btn")
				{
					Singleton<AudioManager>.Instance.PlayClickSound();
					Singleton<SaveScore>.Instance.more_games_fun();
					
					
				}
				if(hit.transform.name == "Settings_Btn")
				{
					Singleton<AudioManager>.Instance.PlayClickSound();
					if(!SettingsMenu.activeSelf)
					{
						SettingsMenu.SetActive(true);
						GameObject moneyLabel = GameObject.Find("MoneyLabel");
						moneyLabel.GetComponent<UILabel>().text = Singleton<SaveScore>.Instance.Money.ToString();
	
					}
					else
					{
						SettingsMenu.SetActive(false);
					}
				}
				if(hit.transform.name == "Like_btn")
				{
					Singleton<AudioManager>.Instance.PlayClickSound();
					
					Application.OpenURL("https://www.facebook.com/SampleStudioGames");
					// GetInt returns 0 for a missing key, so the first click grants 100 money and
					// sets the flag. Later clicks only open the page.
					if(PlayerPrefs.GetInt("LikedOnFacebook") == 0)
					{
						PlayerPrefs.SetInt("LikedOnFacebook",1);
						Singleton<SaveScore>.Instance.AddMoney(100);
					}
				
				}
				if(hit.transform.name == "BackButton")
				{
					Singleton<AudioManager>.Instance.PlayClickSound();
				
					if(SettingsMenu.activeSelf)
					{
						SettingsMenu.SetActive(false);
					}
					else if(QuitMenu.activeSelf)
					{
							QuitMenu.SetActive(false);
					}
					else
					{
						QuitMenu.SetActive(true);
					}
				}
				if(hit.transform.name == "Shop_btn")
				{
					Singleton<AudioManager>.Instance.PlayClickSound();
					
						SettingsMenu.SetActive(false);
					Singleton<SaveScore>.Instance.NextScene = Constants.SHOP_SCENE_NUMBER;
					LoadingScreen.TheLoadingScreen.CloseForLoadingNewScene();
					
				}
				
				if((hit.transform.name == "QuitNo")&&(QuitMenu.activeSelf))
				{
					Singleton<AudioManager>.Instance.PlayClickSound();
					QuitMenu.SetActive(false);

				}
				if((hit.transform.name == "QuitYes")&&(QuitMenu.activeSelf))
				{
					
					Application.Quit();
					
				}
				
				// This is read after the Settings_Btn handling, so activeSelf already reflects a
				// panel opened or closed earlier in this click. The toggle names differ from
				// Settings_Btn, though, so no toggle fires on that same click. Each toggle maps
				// exactly 1 to 0 and any other value to 1.
				if(SettingsMenu.activeSelf)
				{
					if(hit.transform.name == "QualityButton")
					{
						Singleton<AudioManager>.Instance.PlayClickSound();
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
				}
			}
		}
	}
	/// <summary>
	/// A check sprite is shown when music or sound is at 0 or below, and when QualityCar is above
	/// 0. For example, MusicVolume 1 hides the music check, while QualityCar 1 shows the car check.
	/// </summary>
	void SetSettingsButtons()
	{
		if(Singleton<SaveScore>.Instance.MusicVolume <= 0)
		{
			Music_Settings.enabled = true;
		}
		else
		{
			Music_Settings.enabled = false;
		}
		if(Singleton<SaveScore>.Instance.SoundEffectsVolume <= 0)
		{
			Sound_Settings.enabled = true;
		}
		else
		{
			Sound_Settings.enabled = false;
		}
		if(Singleton<SaveScore>.Instance.QualityCar > 0)
		{
			Car_Settings.enabled = true;
		}
		else
		{
			Car_Settings.enabled = false;
		}
		
	}
}
