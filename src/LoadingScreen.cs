using UnityEngine;

public class LoadingScreen : MonoBehaviour
{
	#region Enums
	/// <summary>
	/// Direction of the panel slide that FixedUpdate is currently animating.
	/// </summary>
	private enum loadingScreenBehaviour
	{
		None, // Loadingscreen is not doing anything
		Opening, // Loadingscreen is opening
		Closing // Loadingscreen is closing
	}
	
	/// <summary>
	/// Action to run once closing finishes. Only GoToNewScene is acted on; the other states leave
	/// the screen closed.
	/// </summary>
	private enum loadingState
	{
		None,
		GoToNewScene,
		BuildHouseNoAds,
		BuildHouseAds
	}
	#endregion

	#region Variables
	public AudioClip TransitionSound;

	[SerializeField]
	private static LoadingScreen theLoadingScreen = null;
	/// <summary>
	/// Looked up lazily by the object name "LoadingScreen". This stays null if no such object with
	/// this component exists.
	/// </summary>
	public static LoadingScreen TheLoadingScreen
	{
		get 
		{ 
			if(theLoadingScreen == null)
			{
				GameObject loadingScreenObject = 
					UtilityFunctions.SecureGameObjectFind("LoadingScreen");
				
				if(loadingScreenObject != null)
				{
					theLoadingScreen = 
						UtilityFunctions.GetSafeComponent<LoadingScreen>(loadingScreenObject);
				}
			}
			
			return theLoadingScreen;
		}
	}
	
	/// <summary>
	/// Time in seconds for the opening and closing animation of the loadingscreen.
	/// </summary>
	[SerializeField]
	private float timeInSecondsToCloseOpen = 1.0f;

	/// <summary>
	/// Internal timer used for opening/closing.
	/// </summary>
	private float timer; 
	
	//Remembering the upper screen collider.
	[SerializeField]
	private UISprite upperScreen; 

	//Remembering the lower screen collider.
	[SerializeField]
	private UISprite lowerScreen; 

	/// <summary>
	/// Upperscreen transform while opening.
	/// </summary>
	[SerializeField]
	private Vector3 upperScreenOpenedPosition;

	/// <summary>
	/// Lowerscreen transform while opening.
	/// </summary>
	[SerializeField]
	private Vector3 lowerScreenOpenedPosition;

	/// <summary>
	/// Upperscreen transform while closed.
	/// </summary>
	[SerializeField]
	private Vector3 upperScreenClosedPosition;

	/// <summary>
	/// Lowerscreen transform while closed.
	/// </summary>
	[SerializeField]
	private Vector3 lowerScreenClosedPosition;
	
	//Some stuff for the internal timer.
	private Vector3 upperTargetPosition;
	private Vector3 lowerTargetPosition;
	private Vector3 upperOriginalPosition;
	private Vector3 lowerOriginalPosition;
	private loadingScreenBehaviour currentLoadingScreenBehavior;
	private loadingState currentLoadingState;
	#endregion

	#region Unity_Functions
	/// <summary>
	/// Every scene that contains this object starts with the panels sliding apart.
	/// </summary>
	private void Start()
	{       
		Singleton<AudioManager>.Instance.MakeSound(TransitionSound, AudioManager.TypeOfSound.SoundEffect, true);
		Open();
	}
	#endregion
	
	#region Custom_Functions
	/// <summary>
	/// Resets the upper and lower loadingscreen screen.
	/// </summary>
	/// <param name='setActive'>
	/// Whether or not to show the loadingscreen.
	/// </param>
	/// <param name='setToOriginal'>
	/// Resets the positions to the original positions.
	/// </param>
	private void ResetScreens(bool setActive, bool setToOriginal)
	{
		UtilityFunctions.ChangeActiveState(upperScreen.gameObject, setActive);
		UtilityFunctions.ChangeActiveState(lowerScreen.gameObject, setActive);
		
		if(setToOriginal)
		{
			upperScreen.transform.localPosition = upperOriginalPosition;
			lowerScreen.transform.localPosition = lowerOriginalPosition;
		}
		else
		{
			upperScreen.transform.localPosition = upperTargetPosition;
			lowerScreen.transform.localPosition = lowerTargetPosition;
		}
	}

	/// <summary>
	/// Opens the loadingscreen (the world is revealed).
	/// </summary>
	public void Open()
	{
		// The timer counts down from the full duration to 0. "Original" is where the panels start
		// and "target" is where they end.
		timer = timeInSecondsToCloseOpen;

		upperTargetPosition = upperScreenOpenedPosition;
		lowerTargetPosition = lowerScreenOpenedPosition;
        
		upperOriginalPosition = upperScreenClosedPosition;
		lowerOriginalPosition = lowerScreenClosedPosition;
        
		// Shows both panels and snaps them to their starting positions before the animation
		// begins.
		ResetScreens(true, true);
		
		currentLoadingScreenBehavior = loadingScreenBehaviour.Opening;
		Singleton<AudioManager>.Instance.PlaySoundChangeVolume(TransitionSound, 
		                                                       AudioManager.TypeOfSound.SoundEffect,
		                                                       AudioManager.SoundBehavior.Ignore_If_Same_Sound_Is_Playing,
		                                                       0.5f);
	}

	/// <summary>
	/// Closes the loadingscreen (the world is hidden).
	/// </summary>
	public void CloseForLoadingNewScene()
	{
		// The state must be set before Close, because FixedUpdate reads it when closing ends to
		// decide to load the scene.
		currentLoadingState = loadingState.GoToNewScene;
		Close();
	}
    
	/// <summary>
	/// Closes the loadingscreen (the world is hidden).
	/// </summary>
	private void Close()
	{
		timer = timeInSecondsToCloseOpen;
        
		upperTargetPosition = upperScreenClosedPosition;
		lowerTargetPosition = lowerScreenClosedPosition;
        
		upperOriginalPosition = upperScreenOpenedPosition;
		lowerOriginalPosition = lowerScreenOpenedPosition;
        
		ResetScreens(true, true);
		
		currentLoadingScreenBehavior = loadingScreenBehaviour.Closing;
		Singleton<AudioManager>.Instance.PlaySoundChangeVolume(TransitionSound, 
		                                                       AudioManager.TypeOfSound.SoundEffect,
		                                                       AudioManager.SoundBehavior.Ignore_If_Same_Sound_Is_Playing,
		                                                       0.5f);
	}
	
	/// <summary>
	/// Here we calculate the animation.
	/// </summary>
	private void FixedUpdate()
	{
		switch (currentLoadingScreenBehavior) 
		{
		case loadingScreenBehaviour.Opening: // If Loadingscreen is opening, do the opening stuff.
			// Inside FixedUpdate, Time.deltaTime returns the fixed timestep.
			timer -= Time.deltaTime;
			
			// The fraction runs from 1 down to 0. Position = target * (1 - f) + original * f, so f
			// = 0.25 places a panel 75% of the way to its target.
			float openingFraction = timer / timeInSecondsToCloseOpen;
			
			// Ending on timer <= 0 also covers a last step that overshoots below zero.
			if(timer <= 0) // Probably a floating point error, so it's better we check it this way.
			{
				// Once fully open, the panels are hidden and left at their opened positions.
				ResetScreens(false, false);
				currentLoadingScreenBehavior = loadingScreenBehaviour.None;
			}
			else
			{
				Vector3 newScreenOpeningUpperPosition = 
					upperTargetPosition - (upperTargetPosition * openingFraction) + 
						(upperOriginalPosition * openingFraction);
				Vector3 newScreenOpeningLowerPosition = 
					lowerTargetPosition - (lowerTargetPosition * openingFraction) + 
						(lowerOriginalPosition * openingFraction);
				
				upperScreen.transform.localPosition = newScreenOpeningUpperPosition;
				lowerScreen.transform.localPosition = newScreenOpeningLowerPosition;
			}
			break;
		case loadingScreenBehaviour.Closing: // If Loadingscreen is closing, do the closing stuff.
			timer -= Time.deltaTime;
			
			float closingFraction = timer / timeInSecondsToCloseOpen;
			
			if(timer <= 0) // Probably a floating point error, so it's better we check it this way.
			{
				// The panels stay visible at their closed positions, covering the view while the
				// scene loads.
				ResetScreens(true, false);
				currentLoadingScreenBehavior = loadingScreenBehaviour.None;
				
				switch(currentLoadingState)
				{
				case loadingState.GoToNewScene: // When the loadingscreen indicated the closing is for loading a new scene.
					LoadSceneFunction();
					break;
				}
			}
			else
			{
				Vector3 newScreenClosingUpperPosition = 
					upperTargetPosition - (upperTargetPosition * closingFraction) + 
						(upperOriginalPosition * closingFraction);
				Vector3 newScreenClosingLowerPosition = 
					lowerTargetPosition - (lowerTargetPosition * closingFraction) + 
						(lowerOriginalPosition * closingFraction);
				
				upperScreen.transform.localPosition = newScreenClosingUpperPosition;
				lowerScreen.transform.localPosition = newScreenClosingLowerPosition;
			}
			break;
		}
	}
	
	/// <summary>
	/// Loads the correct scene.
	/// </summary>
	public void LoadSceneFunction()
	{
		
		// An out-of-range NextScene falls back to the menu, unless the menu is the current scene.
		// It then tries level selection under the same rule, and otherwise uses scene 0.
		int sceneToChangeTo = Singleton<SaveScore>.Instance.NextScene;
		
		//Checking if the NextScene is a valid scene we can go to,if not we handle this problem below.
		if(sceneToChangeTo < 0 || 
		   sceneToChangeTo >= Application.levelCount)
		{
			
			//First try the main menu.
			if(Constants.MENU_SCREEN_SCENE_NUMBER >= 0 && 
			   Constants.MENU_SCREEN_SCENE_NUMBER < Application.levelCount &&
				Singleton<SaveScore>.Instance.CurrentScene != Constants.MENU_SCREEN_SCENE_NUMBER)
			{
				sceneToChangeTo = Constants.MENU_SCREEN_SCENE_NUMBER;
			}
			
			//If we can't go to the main menu, then try the level selection.
			else if(Constants.LEVEL_SELECTION_SCENE_NUMBER >= 0 && 
					Constants.LEVEL_SELECTION_SCENE_NUMBER < Application.levelCount && 
					Singleton<SaveScore>.Instance.CurrentScene != Constants.LEVEL_SELECTION_SCENE_NUMBER)
			{
				sceneToChangeTo = Constants.LEVEL_SELECTION_SCENE_NUMBER;
			}
			
			//Nothing worked out to go to, we just use the first level to start with.
			else
			{
				sceneToChangeTo = Constants.BOOT_SCENE_NUMBER;
			}
		}
        
		//Setting previous nad next scene.
		Singleton<SaveScore>.Instance.PreviousScene = Singleton<SaveScore>.Instance.CurrentScene;
		Singleton<SaveScore>.Instance.CurrentScene = sceneToChangeTo;
		
		//And finally loading the new scene.
		Application.LoadLevel(sceneToChangeTo);
	}
	#endregion
}
