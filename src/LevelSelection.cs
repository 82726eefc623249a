/*
 * Drives the level selection screen. It shows the saved play area's level buttons with their
 * scores and lock icons, and reacts to clicks found by a raycast from the UI camera. Clicks on
 * area windows redraw the buttons through ShowArea. Clicks on unlocked level buttons store the
 * level and its scene in SaveScore, then close the loading screen, which loads that scene.
 */
using UnityEngine;

public class LevelSelection : MonoBehaviour 
{
	//---------------------------------------Unity functions-----------------------------------------
	private void Start()
	{
		// Redraws the buttons for the area selected last, since PlayArea is kept in SaveScore
		// across scenes.
		ShowArea(Singleton<SaveScore>.Instance.PlayArea);

		GameObject MoneyObj = GameObject.Find("MoneyLabel");
		MoneyObj.GetComponent<UILabel>().text = Singleton<SaveScore>.Instance.Money.ToString();
	}
	
	private void Update()
	{
		//Back button
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Singleton<AudioManager>.Instance.PlayClickSound();
			Singleton<SaveScore>.Instance.NextScene = Constants.MENU_SCREEN_SCENE_NUMBER;
			LoadingScreen.TheLoadingScreen.CloseForLoadingNewScene();
		}
		//Back button end
		
		Camera guiCamera = GameObject.Find("UICamera").camera;
		RaycastHit hit;
		Ray ray = guiCamera.ScreenPointToRay(Input.mousePosition);
		
		// Hits are matched by object name. Each branch sets NextScene before closing the loading
		// screen, because the loading screen loads whatever NextScene holds when its close
		// finishes.
		if(Input.GetMouseButtonDown(0) && Physics.Raycast(ray, out hit))
		{
			//MoreGames
			if(hit.transform.name == "more_btn")
			{
				Singleton<AudioManager>.Instance.PlayClickSound();
				Singleton<SaveScore>.Instance.more_games_fun();
			}
			//Shop
			if(hit.transform.name == "Shop_btn")
			{
				Singleton<AudioManager>.Instance.PlayClickSound();
				Singleton<SaveScore>.Instance.NextScene = Constants.SHOP_SCENE_NUMBER;
				LoadingScreen.TheLoadingScreen.CloseForLoadingNewScene();
			}
			if(hit.transform.name == "BackButton")
			{
				Singleton<AudioManager>.Instance.PlayClickSound();
				Singleton<SaveScore>.Instance.NextScene = Constants.MENU_SCREEN_SCENE_NUMBER;
				LoadingScreen.TheLoadingScreen.CloseForLoadingNewScene();
			}
			if(hit.transform.name == "Window_1")
			{
				Singleton<AudioManager>.Instance.PlayClickSound();
				ShowArea(0);
			}
			if(hit.transform.name == "Window_2")
			{
				Singleton<AudioManager>.Instance.PlayClickSound();
				ShowArea(1);
			}
			if(hit.transform.name == "Window_3")
			{
				Singleton<AudioManager>.Instance.PlayClickSound();
				ShowArea(2);
			}
			if(hit.transform.name == "Window_4")
			{
				Singleton<AudioManager>.Instance.PlayClickSound();
				ShowArea(3);
			}
			
			// The length check keeps Substring(0, 11) from throwing on shorter names.
			if(hit.transform.name.Length > 10 && hit.transform.name.Substring(0, 11) == "LevelButton")
			{
				Singleton<AudioManager>.Instance.PlayClickSound();
				int num;

				
				int val;
				// A two-digit name such as LevelButton_12 parses as 12. For LevelButton_5 the last
				// two characters "_5" fail to parse, so only the final digit is used.
				if ( int.TryParse( hit.transform.name.Substring(hit.transform.name.Length - 2), out val) )
				{
					num = val;
				}
				else
				{
					num = int.Parse(hit.transform.name.Substring(hit.transform.name.Length - 1));
				}
				
				// A level opens only when its number is at most the area's unlock count, the same
				// rule detect_level uses for the lock icons.
				if(Singleton<SaveScore>.Instance.LevelsUnlocked[Singleton<SaveScore>.Instance.PlayArea] >= num)
				    level_selected(num);
			}
		}
	}
	//-----------------------------------------end Unity functions-------------------------------------
	
	//---------------------------------------functions-----------------------------------------------
	private void ShowArea(int area)
	{
		// Only areas 0 and 1 are accepted; any other value leaves PlayArea and the buttons
		// unchanged.
		if(area < 2 && area >= 0)
		{
			Singleton<SaveScore>.Instance.PlayArea = area;
			
			detect_level(area);
		}
	}
	
	private void detect_level(int area)
	{
		// Pads integer scores to four digits, so 42 shows as 0042.
		string scoreFormat = "0000.##";
		int maxLeval = Singleton<SaveScore>.Instance.LevelsUnlocked[area];
		int i = 1;
		int j = 0;
		
		// Button i reads score slot j = i - 1. Buttons missing from the scene are skipped, but
		// both counters still advance.
		while(i <= 25)
		{
			GameObject LevelObj = GameObject.Find("LevelButton_" + i);
			
			if(LevelObj != null)
			{
				LevelObj.transform.Find("LVL").GetComponent<UILabel>().text = i.ToString();
				
				int totalAreaScore = Singleton<SaveScore>.Instance.LevelScores[area, j];
				LevelObj.transform.Find("SCORE").GetComponent<UILabel>().text = totalAreaScore.ToString(scoreFormat);
				
				// With 3 levels unlocked, j 0 to 2 (levels 1 to 3) lose their lock icon.
				if(maxLeval > j)
				{
					LevelObj.transform.Find("Lock").gameObject.SetActive(false);
				}
				else
				{
					LevelObj.transform.Find("Lock").gameObject.SetActive(true);
				}
			}

			++i;
			++j;
		}
	}
	
	private void level_selected(int num)
	{
		// The level number is stored before the scene is chosen; play areas 0 to 3 each map onto
		// their own game scene below.
		Singleton<SaveScore>.Instance.current_lvl = num;

		if(Singleton<SaveScore>.Instance.PlayArea == 0)
			Singleton<SaveScore>.Instance.NextScene = Constants.GAME_LEVEL_1_SCENE_NUMBER;
		
		if(Singleton<SaveScore>.Instance.PlayArea == 1)
			Singleton<SaveScore>.Instance.NextScene = Constants.GAME_LEVEL_2_SCENE_NUMBER;
		
		if(Singleton<SaveScore>.Instance.PlayArea == 2)
			Singleton<SaveScore>.Instance.NextScene = Constants.GAME_LEVEL_3_SCENE_NUMBER;
		
		if(Singleton<SaveScore>.Instance.PlayArea == 3)
			Singleton<SaveScore>.Instance.NextScene = Constants.GAME_LEVEL_4_SCENE_NUMBER;

		LoadingScreen.TheLoadingScreen.CloseForLoadingNewScene();
	}
}
