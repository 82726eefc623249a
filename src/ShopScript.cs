/*
 * Runs the shop scene. At start it creates two audio sources on the main camera and fills the
 * money label once. Each frame it refreshes the skip-level count label and handles Escape and left
 * clicks raycast from the UICamera. The buttons Item_1 to Item_8 map to purchase packs 0 to 7
 * through UnibillManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShopScript : MonoBehaviour {
	
	public GameObject SLA;
	private GameObject moneyLabel;
	public AudioClip ClickSound;
	public AudioClip BuySound;
	public AudioClip TransitionSound;
	public AudioSource ClickSoundSource;
	public AudioSource BuySoundSource;
	
	
	/// <summary>
	/// Each call adds a new AudioSource component to the main camera's object, so the two calls in
	/// Start leave two sources there, with looping off and doppler set to zero.
	/// </summary>
	private AudioSource SetUpEngineAudioSource(AudioClip clip, float vol = 0.5f)
    {
        // create the new audio source component on the game object and set up its properties
        AudioSource newAudioSource = Camera.main.gameObject.AddComponent<AudioSource>();
        newAudioSource.clip = clip;
        newAudioSource.volume = vol;
        newAudioSource.loop = false;
		newAudioSource.minDistance = 5.0f;
		newAudioSource.dopplerLevel = 0.0f;
      	return newAudioSource;
    }

	

	void Start () {
		ClickSoundSource = SetUpEngineAudioSource(ClickSound,0.5f);
		BuySoundSource = SetUpEngineAudioSource(BuySound,0.5f);
		moneyLabel = GameObject.Find("MoneyLabel");
		moneyLabel.GetComponent<UILabel>().text = Singleton<SaveScore>.Instance.Money.ToString();
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if(Input.GetKeyDown(KeyCode.Escape)){
			ClickSoundSource.PlayOneShot(ClickSound);
			Singleton<SaveScore>.Instance.NextScene = Constants.MENU_SCREEN_SCENE_NUMBER;
			LoadingScreen.TheLoadingScreen.CloseForLoadingNewScene();
			moneyLabel = GameObject.Find("MoneyLabel");
			moneyLabel.GetComponent<UILabel>().text = Singleton<SaveScore>.Instance.Money.ToString();

			
		}
		
		Camera cam = GameObject.Find("UICamera").camera;
		RaycastHit hit;
		Ray ray = cam.ScreenPointToRay(Input.mousePosition);
		
		// This label is refreshed every frame, so it follows any change to Bought_SkipLevel while
		// the shop is open.
		SLA.GetComponent<UILabel>().text = Singleton<SaveScore>.Instance.Bought_SkipLevel.ToString();
		
		if(Input.GetMouseButtonDown(0)){
			if(Physics.Raycast(ray, out hit)){
				if(hit.transform.name == "more_btn")
				{
		
					ClickSoundSource.PlayOneShot(ClickSound);
					Singleton<SaveScore>.Instance.more_games_fun();		
				}
				if(hit.transform.name == "BackButton")
				{
					ClickSoundSource.PlayOneShot(ClickSound);
					Singleton<SaveScore>.Instance.NextScene = Constants.MENU_SCREEN_SCENE_NUMBER;
					LoadingScreen.TheLoadingScreen.CloseForLoadingNewScene();
				}
				// Item_N buys pack N-1, so for example Item_3 calls BuyPack(2). No click sound is
				// played for these buttons.
				if(hit.transform.name == "Item_1")
				{
					
					Singleton<UnibillManager>.Instance.BuyPack(0);
					
				}
				if(hit.transform.name == "Item_2")
				{
					Singleton<UnibillManager>.Instance.BuyPack(1);
				}
				if(hit.transform.name == "Item_3")
				{
					Singleton<UnibillManager>.Instance.BuyPack(2);
				}
				if(hit.transform.name == "Item_4")
				{
					Singleton<UnibillManager>.Instance.BuyPack(3);
				}
				if(hit.transform.name == "Item_5")
				{
					Singleton<UnibillManager>.Instance.BuyPack(4);
				}
				if(hit.transform.name == "Item_6")
				{
					Singleton<UnibillManager>.Instance.BuyPack(5);
				}
				if(hit.transform.name == "Item_7")
				{
					Singleton<UnibillManager>.Instance.BuyPack(6);
				}
				if(hit.transform.name == "Item_8")
				{
					Singleton<UnibillManager>.Instance.BuyPack(7);
				}
			}
		}
	}
	/// <summary>
	/// Starts an additive asynchronous load of the named scene, yields until it finishes and then
	/// logs completion. It has to be run as a coroutine.
	/// </summary>
	IEnumerator LoadingLevel (string Name) 
	{
        AsyncOperation async = Application.LoadLevelAdditiveAsync(Name);
        yield return async;
        Debug.Log("Loading complete");
    }

}
