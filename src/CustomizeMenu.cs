/*
 * Drives the car customization screen. It builds a preview car from CustomizationManager, turns
 * clicks into menu changes, item choices and purchases, and eases a camera rig toward a preset
 * view for each menu. When the mouse is pressed, Update casts a ray from UICamera and acts on the
 * name of the object it hits. ChangeMenu sets currentMenuState, toggles the panels and raises a
 * camera flag, while MoveIcons and SetIcons page a fixed row of icon slots across the current
 * category. Clicking a slot runs UpdateCustomization, which writes the choice straight into
 * CustomizationManager, and UnlockItem then charges SaveScore money. CarCorrect, refreshed by
 * CheckCorrect, gates most submenus and decides whether leaving first reverts the car with
 * BackToOriginal.
 */
using UnityEngine;

/// <summary>
/// Start must run before any click is handled. It creates the preview car and _myCarUserControl and
/// finds moneyLabel, and Update and UnlockItem use all of these.
/// </summary>
public class CustomizeMenu : MonoBehaviour
{
    /// <summary>
    /// Which panel set is showing. None is the value currentMenuState holds before Start calls
    /// ChangeMenu, and it falls through to the default case there.
    /// </summary>
    private enum Menu
    {
        None,
        CarMenu,
        DecalMenu,
        GlassMenu,
        LicensePlateMenu,
        NeonMenu,
        PaintMenu,												  
        SelectMenu,
        WheelMenu,
        WheelColorMenu
    }
	
	/// <summary>
	/// Price for each car, indexed by car number. UpdateCustomization reads car_Costs[num] and
	/// UnlockItem reads car_Costs[SelectedCar], so an Inspector edit must keep one entry per
	/// available car.
	/// </summary>
	[SerializeField]
	int [] car_Costs = new int[Constants.CARS_AVAILABLE_AMOUNT];
	
	/// <summary>
	/// Flat prices: every item in a category costs the same, unlike cars. UnlockItem charges these
	/// amounts and UpdateCustomization prints them on the badge's CostLabel.
	/// </summary>
	public int PaintCost = 100;
	public int WheelCost = 100;
	public int GlassCost = 100;
	public int NeonCost = 100;
	public int WheelColorCost = 100;
	public int DecalsCost = 100;
	public int LicensePlateCost = 100;
	
    /// <summary>
    /// EditCar starts true, so on the first frames Update eases the rig toward the car view without
    /// any menu click.
    /// </summary>
    [HideInInspector]
    public bool EditCar = true;
	/// <summary>
	/// Cached result of CustomizationManager.CheckCorrect. While it is false, the plate, glass,
	/// paint, wheel, wheel color, decal and neon menus cannot be opened. Shop, play, Done and
	/// Escape then call BackToOriginal.
	/// </summary>
	public bool CarCorrect;
	
    public int Car_1_Position = 1;
	
	/// <summary>
	/// NMM and RGO are popups. Update handles their buttons only while they are active, and
	/// PressEscape closes RGO before NMM.
	/// </summary>
	public GameObject DoneButton, NMM, RGO, SpecialOffer, LimitedOffer;

	/// <summary>
	/// Camera presets. x, y and z are the local Euler angles for CustomCam, and w is the local z
	/// position of its Main Camera child.
	/// </summary>
	Vector4 PosEditWheels = new Vector4(56f, 192f, 7f, -4f);
    Vector4 PosEditPaint = new Vector4(68f, 169f, 352f, -6f);
    Vector4 PosEditLicensePlate = new Vector4(15f, -94f, 34f, -4.5f);
    Vector4 PosEditGlass = new Vector4(66f, 221f, 26f, -4f);

    Vector4 PosEditCar = new Vector4(61f, 219f, 25f, -6f);
    /// <summary>
    /// Fraction of the remaining gap closed each frame. From angle 0 toward PosEditWheels.x 56, the
    /// first frame reaches 2.8 and the next about 5.46, so the motion slows near the target and
    /// depends on frame rate.
    /// </summary>
    float CamSpeed = 0.05f;

    /// <summary>
    /// Each flag, while true, makes Update ease the rig toward its preset. The flag clears itself
    /// once RoughlyEqualRotations accepts the angles. ChangeMenu raises these flags.
    /// </summary>
    [HideInInspector]
    public bool EditWheels = false;
    [HideInInspector]
    public bool EditPaint = false;
    [HideInInspector]
    public bool EditGlass = false;
    [HideInInspector]
    public bool EditLicensePlate = false;


	
	/// <summary>
	/// Slot textures indexed by item number. SetIcons reads car_buttons[n] for car n, so each array
	/// must cover its category's available amount.
	/// </summary>
	public Texture2D[] car_buttons = new Texture2D[Constants.CARS_AVAILABLE_AMOUNT];
	
	
	public Texture2D[] decal_buttons = new Texture2D[Constants.DECAL_AVAILABLE_AMOUNT];
	public Texture2D[] glass_buttons = new Texture2D[Constants.GLASS_AVAILABLE_AMOUNT];
	public Texture2D[] neon_buttons = new Texture2D[Constants.NEON_AVAILABLE_AMOUNT];
	public Texture2D[] paint_buttons = new Texture2D[Constants.PAINT_AVAILABLE_AMOUNT];
	/// <summary>
	/// Also used for WheelColorMenu slots, together with the wheel range check in SetIcons.
	/// </summary>
	public Texture2D[] wheel_buttons = new Texture2D[Constants.WHEELS_AVAILABLE_AMOUNT];
	
	/// <summary>
	/// Panel roots toggled by ChangeMenu. DecalMenu shows the PaintMenu panel, and GlassMenu and
	/// NeonMenu both turn on the GlassMenu and NeonMenu panels.
	/// </summary>
	public GameObject PaintMenu, WheelMenu, NeonMenu, CarMenu, LicensePlateMenu, GlassMenu, SelectMenu;
	//Icon stuff
	public GameObject IconHolder;
	/// <summary>
	/// Plate text entry. While LicensePlateMenu is active, Update copies its value every frame onto
	/// both plate labels of the preview car and into CustomizationManager.LicensePlate.
	/// </summary>
	public UIInput LicensePlateInput;
	public GameObject Icon_Unlock, PlateUnlock, PlateLock;
	
	/// <summary>
	/// Decides which category slot clicks, the price badge and the MoveIcons bounds apply to.
	/// </summary>
	private Menu currentMenuState;
	private GameObject Cars;
	
    [HideInInspector]
    public GameObject SelectedBody_1;
	
	public GameObject Icon_Left, Icon_Right;
	/// <summary>
	/// The fixed row of slots. Slot i shows item currentLocation + i of the current category, so
	/// currentLocation is the item index in the first slot, and it carries over between categories.
	/// </summary>
	public GameObject[] icons;
	private int currentLocation = 0;

	public GameObject CustomCam;
	private GameObject CamChild;
	/// <summary>
	/// The one preview car. SearchCarParts destroys the previous instance before creating the next,
	/// and _myCarUserControl comes from the current one for its plate labels and body name.
	/// </summary>
	private GameObject TempCar;
	private CarUserControl _myCarUserControl;
	private UILabel moneyLabel;

    public Texture2D APzero;

    public AudioClip EditSound, PaintSound;
    [HideInInspector]
    public AudioSource EditSoundSource, PaintSoundSource;

    void Start()
    {
        // Both effect sources are fetched once and kept in public fields. Clicks in Update play
        // the same clips through PlaySound with Make_Duplicate_Sound.
        EditSoundSource = Singleton<AudioManager>.Instance.GetOrMakeSound(EditSound, AudioManager.TypeOfSound.SoundEffect);
        PaintSoundSource = Singleton<AudioManager>.Instance.GetOrMakeSound(PaintSound, AudioManager.TypeOfSound.SoundEffect);

        // Seeds the input with the stored plate. ChangeCar and UpdateCustomization copy the input
        // back into LicensePlate, so an empty input would overwrite the saved text.
        LicensePlateInput.value = Singleton<CustomizationManager>.Instance.LicensePlate;

        // Clears any SaveScore popup state and resets the ActivateFlashBack preference to 0 each
        // time this screen starts.
        Singleton<SaveScore>.Instance.SetPopUp(SaveScore.PopUpState.NoPopUp);
        
        PlayerPrefs.SetInt("ActivateFlashBack", 0);
		
        // SetCar runs before any menu or click handling, so TempCar, _myCarUserControl and
        // CarCorrect exist when Update first reads them.
        SetCar();			
        ChangeMenu(Menu.SelectMenu);
		
        // The label is found by name and forced into existence. UnlockItem rewrites it after each
        // purchase.
        GameObject MoneyLabelGO = UtilityFunctions.ForceGameObject("MoneyLabel");
        moneyLabel = UtilityFunctions.ForceComponent<UILabel>(MoneyLabelGO);
        moneyLabel.text = Singleton<SaveScore>.Instance.Money.ToString();


    }
	
	/// <summary>
	/// Rebuilds the preview for the newly selected car, then stores the current plate text so the
	/// typed plate is kept across car changes.
	/// </summary>
	public void ChangeCar()
	{
        SetCar();
        Singleton<CustomizationManager>.Instance.LicensePlate = LicensePlateInput.value;
	}

	/// <summary>
	/// Hides the price badge, rebuilds the preview car from the manager's current selections and
	/// refreshes CarCorrect, in that order, so CarCorrect reflects the rebuilt car.
	/// </summary>
	public void SetCar()
	{
		Icon_Unlock.SetActive(false);

        SearchCarParts();
		CheckCorrect();
	}

	/// <summary>
	/// Replaces the preview with a fresh instance from CustomizationManager, placed at the world
	/// origin and activated.
	/// </summary>
	public void SearchCarParts()
	{
        if (TempCar != null)
        {
            Destroy(TempCar);
        }
		
		TempCar = Singleton<CustomizationManager>.Instance.InstantiateCar();

        _myCarUserControl = TempCar.GetComponent<CarUserControl>();

        TempCar.transform.position = new Vector3(0, 0, 0);
		TempCar.SetActive(true);
		
		// If the plate menu is open during a rebuild, the input is enabled only when the custom
		// plate is unlocked.
		if (LicensePlateMenu.activeSelf)
		{
			if (Singleton<CustomizationManager>.Instance.CustomLicensePlate)
			{
				PlateLock.SetActive(false);			
				LicensePlateInput.enabled = true;				
			}
			else
			{				
				LicensePlateInput.enabled = false;
			}
		}
	}

	void Update()
	{
		// Escape is checked before the click ray, so it works on frames without a click.
		if (Input.GetKeyDown(KeyCode.Escape))
			PressEscape();

		// The ray comes from the camera named UICamera, so hits are UI colliders. The camera is
		// looked up by name every frame.
		Camera uiCamera = GameObject.Find("UICamera").camera;
		RaycastHit hit;
		Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
		
		// Only the frame the left button goes down counts. The first else-if chain handles
		// navigation and unlock buttons. The blocks after it test the same hit again for arrows,
		// slots and popups, so one name can trigger more than one block.
		if (Input.GetMouseButtonDown(0))
		{
				if (Physics.Raycast(ray, out hit))
				{
					if(hit.transform.name == "Shop_btn")
					{
                        Singleton<AudioManager>.Instance.PlayClickSound();
                        CheckCorrect();
                        // Both branches save and load the shop. An incorrect car is first reverted
                        // with BackToOriginal, so SaveCar stores the reverted selections.
                        if (CarCorrect)
                        {
                            Singleton<SaveScore>.Instance.NextScene = Constants.SHOP_SCENE_NUMBER;
                            Singleton<CustomizationManager>.Instance.SaveCar();
                            LoadingScreen.TheLoadingScreen.CloseForLoadingNewScene();
                        }
                        else
                        {
                            Singleton<CustomizationManager>.Instance.BackToOriginal();
                            Singleton<CustomizationManager>.Instance.SaveCar();
                            Singleton<SaveScore>.Instance.NextScene = Constants.SHOP_SCENE_NUMBER;
                            LoadingScreen.TheLoadingScreen.CloseForLoadingNewScene();
                        }
					}
					else if(hit.transform.name == "more_btn")
					{
                        Singleton<AudioManager>.Instance.PlayClickSound();
                        Singleton<SaveScore>.Instance.more_games_fun();
                    }
                    else if (hit.transform.name == "SelectPlay")
                    {
                        Singleton<AudioManager>.Instance.PlayClickSound();
                        CheckCorrect();
                        // Same rule as the shop button: revert if incorrect, then save and load
                        // level selection.
                        if (!CarCorrect)
                        {
                            Singleton<CustomizationManager>.Instance.BackToOriginal();
                        }
                        Singleton<SaveScore>.Instance.NextScene = Constants.LEVEL_SELECTION_SCENE_NUMBER;
                        Singleton<CustomizationManager>.Instance.SaveCar();
                        LoadingScreen.TheLoadingScreen.CloseForLoadingNewScene();
                    }
                    else if (hit.transform.name == "BackButton")
                    {
                        PressEscape();
                    }
					else if(hit.transform.name == "DoneButton")
					{
                        Singleton<AudioManager>.Instance.PlayClickSound();
                        // Returns to SelectMenu. An incorrect car is reverted and rebuilt with
                        // SetCar, so the preview matches the reverted choices.
                        CheckCorrect();
						
						if (!CarCorrect)
						{
                            Singleton<CustomizationManager>.Instance.BackToOriginal();
							SetCar();
						}
						ChangeMenu(Menu.SelectMenu);
					}
                    else if (hit.transform.name == "Icon_Unlock")
                    {
						// The price badge buys from whatever category the current menu shows, and
						// UnlockItem prices it by type. In SelectMenu, LicensePlateMenu or None
						// this branch does nothing, and the plate has its own button below.
						if(currentMenuState == Menu.PaintMenu)
						{
							UnlockItem(CustomizationManager.TypeOfCustomization.Paint);
						}
						else if(currentMenuState == Menu.DecalMenu)
						{
							UnlockItem(CustomizationManager.TypeOfCustomization.Decal);
						}
						else if(currentMenuState == Menu.CarMenu)
						{
							UnlockItem(CustomizationManager.TypeOfCustomization.Car);
						}
						else if(currentMenuState == Menu.WheelMenu)
						{
							UnlockItem(CustomizationManager.TypeOfCustomization.Wheels);
						}
						else if(currentMenuState == Menu.WheelColorMenu)
						{
							UnlockItem(CustomizationManager.TypeOfCustomization.Wheels_Color);
						}
						else if(currentMenuState == Menu.GlassMenu)
						{
							UnlockItem(CustomizationManager.TypeOfCustomization.Glass);
						}
						else if(currentMenuState == Menu.NeonMenu)
						{
							UnlockItem(CustomizationManager.TypeOfCustomization.Neon);
						}
                    }
					else if (hit.transform.name == "LicensePlateUnlock")
					{
						// The plate can be bought only while CarCorrect is true.
						if (CarCorrect)
						{
							UnlockItem(CustomizationManager.TypeOfCustomization.LicensePlate);
						}
					}
                    else if (hit.transform.name == "SelectCarMenu")
					{
                        Singleton<AudioManager>.Instance.PlayClickSound();
						ChangeMenu(Menu.CarMenu);
					}
					else if (hit.transform.name == "SelectLicensePlateMenu")
					{
						if (CarCorrect)
						{
                            Singleton<AudioManager>.Instance.PlayClickSound();
                            ChangeMenu(Menu.LicensePlateMenu);
						}
					}
					else if (hit.transform.name == "SelectGlassMenu")
					{
						if (CarCorrect)
						{
                            Singleton<AudioManager>.Instance.PlayClickSound();
							ChangeMenu(Menu.GlassMenu);
						}
					}
                    else if (hit.transform.name == "SelectPaintMenu")
                    {
						if (CarCorrect)
						{
                            Singleton<AudioManager>.Instance.PlayClickSound();
							ChangeMenu(Menu.PaintMenu);
						}
                    }
					else if (hit.transform.name == "SelectWheelMenu")
					{
						if (CarCorrect)
						{
                            Singleton<AudioManager>.Instance.PlayClickSound();
							ChangeMenu(Menu.WheelMenu);
						}
					}
					else if (hit.transform.name == "SelectDecalsMenu")
					{
						if (CarCorrect)
						{
							Debug.Log(currentMenuState);
                            Singleton<AudioManager>.Instance.PlayClickSound();
							ChangeMenu(Menu.DecalMenu);
							Debug.Log(currentMenuState);
						}
					}
					else if (hit.transform.name == "SelectedBody_1")
					{
						if (CarCorrect)
						{
                            Singleton<AudioManager>.Instance.PlayClickSound();
							ChangeMenu(Menu.PaintMenu);
						}
					}
					else if (hit.transform.name == "SelectWheelB")
					{
						if (CarCorrect)
						{			
                            Singleton<AudioManager>.Instance.PlayClickSound();
							ChangeMenu(Menu.WheelMenu);
						}
					}
					else if (hit.transform.name == "SelectWheelColorB")
					{
						if (CarCorrect)
						{			
                            Singleton<AudioManager>.Instance.PlayClickSound();
							ChangeMenu(Menu.WheelColorMenu);
						}
					}
					else if (hit.transform.name == "SelectGlassB")
					{
						if (CarCorrect)
						{			
                            Singleton<AudioManager>.Instance.PlayClickSound();
							ChangeMenu(Menu.GlassMenu);
						}
					}
					else if (hit.transform.name == "SelectNeonB")
					{
						if (CarCorrect)
						{		
                            Singleton<AudioManager>.Instance.PlayClickSound();
							ChangeMenu(Menu.NeonMenu);
						}
					}
					
					
					// Arrows page the slot row only while a category with slots is open. MoveIcons
					// clamps the result, so extra clicks at either end have no effect.
					if(currentMenuState == Menu.CarMenu ||
						currentMenuState == Menu.DecalMenu ||
						currentMenuState == Menu.GlassMenu ||
						currentMenuState == Menu.NeonMenu ||
						currentMenuState == Menu.PaintMenu ||
					   currentMenuState == Menu.WheelColorMenu ||
						currentMenuState == Menu.WheelMenu)
					{
						if(hit.transform.name == "Icon_Left")
						{
                            Singleton<AudioManager>.Instance.PlayClickSound();
							MoveIcons(-1);
						}
						if(hit.transform.name == "Icon_Right")
						{
                            Singleton<AudioManager>.Instance.PlayClickSound();
							MoveIcons(1);
						}
					}	
					
					// Maps the clicked slot to an item index: slot i holds item currentLocation +
					// i. With currentLocation 4, clicking icons[2] selects item 6. Slots sharing a
					// name would each run UpdateCustomization.
					for (int i = 0, actualSelectedItem = currentLocation; i < icons.Length; i++, actualSelectedItem++)
					{
						if (icons[i].name == hit.transform.name)
						{
							// Plays PaintSound for paint, decal and wheel color, and EditSound for
							// the rest, before the selection is applied.
							switch (currentMenuState)
							{
								case Menu.CarMenu:
                                    Singleton<AudioManager>.Instance.PlaySound(EditSound, AudioManager.TypeOfSound.SoundEffect, AudioManager.SoundBehavior.Make_Duplicate_Sound);
									break;
								case Menu.DecalMenu:
                                    Singleton<AudioManager>.Instance.PlaySound(PaintSound, AudioManager.TypeOfSound.SoundEffect, AudioManager.SoundBehavior.Make_Duplicate_Sound);
									break;
								case Menu.NeonMenu:
                                   Singleton<AudioManager>.Instance.PlaySound(EditSound, AudioManager.TypeOfSound.SoundEffect, AudioManager.SoundBehavior.Make_Duplicate_Sound);
									break;
								case Menu.GlassMenu:
                                    Singleton<AudioManager>.Instance.PlaySound(EditSound, AudioManager.TypeOfSound.SoundEffect, AudioManager.SoundBehavior.Make_Duplicate_Sound);
									break;
								case Menu.PaintMenu:
                                    Singleton<AudioManager>.Instance.PlaySound(PaintSound, AudioManager.TypeOfSound.SoundEffect, AudioManager.SoundBehavior.Make_Duplicate_Sound);
									break;
								case Menu.WheelMenu:
                                    Singleton<AudioManager>.Instance.PlaySound(EditSound, AudioManager.TypeOfSound.SoundEffect, AudioManager.SoundBehavior.Make_Duplicate_Sound);
									break;
								case Menu.WheelColorMenu:
                                    Singleton<AudioManager>.Instance.PlaySound(PaintSound, AudioManager.TypeOfSound.SoundEffect, AudioManager.SoundBehavior.Make_Duplicate_Sound);
									break;
								
							}
							UpdateCustomization(actualSelectedItem);
						}
					}
					
					// Offer popups. The background calls UnibillManager.BuyPack(8) and closes the
					// popup, and quit only closes it. Buying the limited offer also sets the
					// saletime preference to 0.
					if (SpecialOffer.activeSelf)
					{
						if (hit.transform.name == "OfferBG")
						{
							Singleton<UnibillManager>.Instance.BuyPack(8);
							SpecialOffer.SetActive(false);
						}
						if (hit.transform.name == "OfferQuit")
						{
							SpecialOffer.SetActive(false);
						}
					}
					if (LimitedOffer.activeSelf)
					{
						if (hit.transform.name == "LimitedBG")
						{
							Singleton<UnibillManager>.Instance.BuyPack(8);
							PlayerPrefs.SetInt("saletime", 0);
							LimitedOffer.SetActive(false);
						}
						if (hit.transform.name == "LimitedQuit")
						{
							LimitedOffer.SetActive(false);
						}
						
					}
					// Rate_Yes opens a store page through Application.OpenURL and stops asking.
					// Rate_Never stops asking. Rate_Later closes the popup and leaves AskForRating
					// true.
					if (RGO.activeSelf)
					{
						if (hit.transform.name == "Rate_Yes")
						{
							Singleton<AudioManager>.Instance.PlayClickSound();
							// Each rating answer acts only while rating is asked. Otherwise the
							// prompt stays open.
							if (Singleton<SaveScore>.Instance.AskForRating)
							{
								Singleton<SaveScore>.Instance.AskForRating = false;
								Application.OpenURL("market://details?id=com.example.trailerparking");
								RGO.SetActive(false);
							}
						}
						if (hit.transform.name == "Rate_Later")
						{
							Singleton<AudioManager>.Instance.PlayClickSound();
							if (Singleton<SaveScore>.Instance.AskForRating)
							{
								Singleton<SaveScore>.Instance.AskForRating = true;
								RGO.SetActive(false);
							}
						}
						if (hit.transform.name == "Rate_Never")
						{
							Singleton<AudioManager>.Instance.PlayClickSound();
							if (Singleton<SaveScore>.Instance.AskForRating)
							{
								Singleton<SaveScore>.Instance.AskForRating = false;	
								RGO.SetActive(false);
							}
						}
					}
					// Money_Yes discards choices with BackToOriginal and loads the shop without
					// calling SaveCar. Money_No only closes the popup.
					if (NMM.activeSelf)
					{
						if (hit.transform.name == "Money_No")
						{
							Singleton<AudioManager>.Instance.PlayClickSound();
							NMM.SetActive(false);
						}
						if (hit.transform.name == "Money_Yes")
						{	
							Singleton<AudioManager>.Instance.PlayClickSound();
							Singleton<CustomizationManager>.Instance.BackToOriginal();
							Singleton<SaveScore>.Instance.NextScene = Constants.SHOP_SCENE_NUMBER;
							LoadingScreen.TheLoadingScreen.CloseForLoadingNewScene();
						}
					}
			}
		}

        // While the plate menu is open, the typed text reaches both plate labels and the manager
        // every frame, so no separate submit step is needed.
        if (LicensePlateMenu.activeSelf)
        {
            _myCarUserControl.FrontLicenseText.text = LicensePlateInput.value;
            _myCarUserControl.BackLicenseText.text = LicensePlateInput.value;
            Singleton<CustomizationManager>.Instance.LicensePlate = LicensePlateInput.value;
        }
			

        // The camera blocks run in this fixed order, and each one clears every other flag. If
        // several flags are true, the first in this order wins and the rest are dropped.
        if (EditCar)
        {
            CamChild = CustomCam.transform.Find("Main Camera").gameObject;
            EditWheels = false;
            EditPaint = false;
            EditLicensePlate = false;
            EditGlass = false;

            // Each axis moves by CamSpeed toward PosEditCar. The child keeps x and y at 0, and
            // only its z eases toward w.
            CustomCam.transform.localEulerAngles = new Vector3(Mathf.LerpAngle(CustomCam.transform.localEulerAngles.x, PosEditCar.x, CamSpeed),
                                                               Mathf.LerpAngle(CustomCam.transform.localEulerAngles.y, PosEditCar.y, CamSpeed),
                                                               Mathf.LerpAngle(CustomCam.transform.localEulerAngles.z, PosEditCar.z, CamSpeed));
            CamChild.transform.localPosition = new Vector3(0, 0, Mathf.Lerp(CamChild.transform.localPosition.z, PosEditCar.w, CamSpeed));

            // The move ends when RoughlyEqualRotations accepts the angles with tolerance 10. The
            // rig is not snapped to the target, and the child's z is not part of this test.
            if (UtilityFunctions.RoughlyEqualRotations(CustomCam.transform.localEulerAngles, PosEditCar, 10f, true, true, true))
            {
                EditCar = false;
            }


        }

        if (EditPaint)
        {
            CamChild = CustomCam.transform.Find("Main Camera").gameObject;
            EditWheels = false;
            EditLicensePlate = false;
            EditGlass = false;
            EditCar = false;

            // LerpAngle takes the short way around 360. From 350 toward PosEditPaint.z 352, one
            // frame reaches 350.1 instead of sweeping down through 0.
            CustomCam.transform.localEulerAngles = new Vector3(Mathf.LerpAngle(CustomCam.transform.localEulerAngles.x, PosEditPaint.x, CamSpeed),
                                                               Mathf.LerpAngle(CustomCam.transform.localEulerAngles.y, PosEditPaint.y, CamSpeed),
                                                               Mathf.LerpAngle(CustomCam.transform.localEulerAngles.z, PosEditPaint.z, CamSpeed));
            CamChild.transform.localPosition = new Vector3(0, 0, Mathf.Lerp(CamChild.transform.localPosition.z, PosEditPaint.w, CamSpeed));

            if (UtilityFunctions.RoughlyEqualRotations(CustomCam.transform.localEulerAngles, PosEditPaint, 10f, true, true, true))
            {
                EditPaint = false;
            }
        }

        if (EditWheels)
        {
            CamChild = CustomCam.transform.Find("Main Camera").gameObject;
            EditPaint = false;
            EditLicensePlate = false;
            EditGlass = false;
            EditCar = false;
            CustomCam.transform.localEulerAngles = new Vector3(Mathf.LerpAngle(CustomCam.transform.localEulerAngles.x, PosEditWheels.x, CamSpeed),
                                                               Mathf.LerpAngle(CustomCam.transform.localEulerAngles.y, PosEditWheels.y, CamSpeed),
                                                               Mathf.LerpAngle(CustomCam.transform.localEulerAngles.z, PosEditWheels.z, CamSpeed));
            CamChild.transform.localPosition = new Vector3(0, 0, Mathf.Lerp(CamChild.transform.localPosition.z, PosEditWheels.w, CamSpeed));

            if (UtilityFunctions.RoughlyEqualRotations(CustomCam.transform.localEulerAngles, PosEditWheels, 10f, true, true, true))
            {
                EditWheels = false;
            }
        }

        if (EditGlass)
        {
            CamChild = CustomCam.transform.Find("Main Camera").gameObject;
            EditWheels = false;
            EditPaint = false;
            EditLicensePlate = false;
            EditCar = false;
            CustomCam.transform.localEulerAngles = new Vector3(Mathf.LerpAngle(CustomCam.transform.localEulerAngles.x, PosEditGlass.x, CamSpeed), 
                                                               Mathf.LerpAngle(CustomCam.transform.localEulerAngles.y, PosEditGlass.y, CamSpeed), 
                                                               Mathf.LerpAngle(CustomCam.transform.localEulerAngles.z, PosEditGlass.z, CamSpeed));
            CamChild.transform.localPosition = new Vector3(0, 0, Mathf.Lerp(CamChild.transform.localPosition.z, PosEditGlass.w, CamSpeed));
            
            if (UtilityFunctions.RoughlyEqualRotations(CustomCam.transform.localEulerAngles, PosEditGlass, 10f, true, true, true))
            {
                EditGlass = false;
            }
        }

        if (EditLicensePlate)
        {
            CamChild = CustomCam.transform.Find("Main Camera").gameObject;
            EditWheels = false;
            EditPaint = false;
            EditGlass = false;
            EditCar = false;
            CustomCam.transform.localEulerAngles = new Vector3(Mathf.LerpAngle(CustomCam.transform.localEulerAngles.x, PosEditLicensePlate.x, CamSpeed),
                                                               Mathf.LerpAngle(CustomCam.transform.localEulerAngles.y, PosEditLicensePlate.y, CamSpeed),
                                                               Mathf.LerpAngle(CustomCam.transform.localEulerAngles.z, PosEditLicensePlate.z, CamSpeed));
            CamChild.transform.localPosition = new Vector3(0, 0, Mathf.Lerp(CamChild.transform.localPosition.z, PosEditLicensePlate.w, CamSpeed));

            if (UtilityFunctions.RoughlyEqualRotations(CustomCam.transform.localEulerAngles, PosEditLicensePlate, 10f, true, true, true))
            {
                EditLicensePlate = false;
            }
        }

	}
    
    /// <summary>
    /// Shared by the Escape key and BackButton. RGO closes first and stops further rating prompts,
    /// then NMM. Otherwise a correct car is saved and either leaves for the main menu from
    /// SelectMenu or steps back to SelectMenu. An incorrect car is reverted, rebuilt and reapplied,
    /// and the menu stays where it is.
    /// </summary>
    void PressEscape()
    {
        Singleton<AudioManager>.Instance.PlayClickSound();
        CheckCorrect();
			
        if (RGO.activeSelf)
        {
            RGO.SetActive(false);
            Singleton<SaveScore>.Instance.AskForRating = false;
        }
        else if (NMM.activeSelf)
        {
            NMM.SetActive(false);
        }
        else if (CarCorrect)
        {
            Singleton<CustomizationManager>.Instance.SaveCar();
            if (SelectMenu.activeSelf)
            {
                Singleton<SaveScore>.Instance.NextScene = Constants.MENU_SCREEN_SCENE_NUMBER;
                LoadingScreen.TheLoadingScreen.CloseForLoadingNewScene();
            }
            else
            {
                ChangeMenu(Menu.SelectMenu);
            }
        }
        else
        {
            Singleton<CustomizationManager>.Instance.BackToOriginal();
            SetCar();
            Singleton<CustomizationManager>.Instance.SetCarCustomization();
        }
    }
	
	/// <summary>
	/// Sets the state, hides the price badge, then toggles panels for the new menu. Every case
	/// except default and DecalMenu raises one camera flag, and menus with slots call MoveIcons(0)
	/// to reclamp and redraw the row.
	/// </summary>
	void ChangeMenu(Menu newMenuState)
	{
        currentMenuState = newMenuState;

        UtilityFunctions.ChangeActiveState(Icon_Unlock, false);

		switch (currentMenuState)
		{
		// Reached only for Menu.None, since every other value has its own case. It hides every
		// panel and the Done button.
		default:
			
			UtilityFunctions.ChangeActiveState(CarMenu, false);
            UtilityFunctions.ChangeActiveState(DoneButton, false);
			UtilityFunctions.ChangeActiveState(IconHolder, false);
			UtilityFunctions.ChangeActiveState(GlassMenu, false);
			UtilityFunctions.ChangeActiveState(LicensePlateMenu, false);
			UtilityFunctions.ChangeActiveState(NeonMenu, false);
			UtilityFunctions.ChangeActiveState(PaintMenu, false);
			UtilityFunctions.ChangeActiveState(SelectMenu, false);
			UtilityFunctions.ChangeActiveState(WheelMenu, false);			
			break;

		case Menu.CarMenu:
           
			UtilityFunctions.ChangeActiveState(CarMenu, true);
            UtilityFunctions.ChangeActiveState(DoneButton, true);
			UtilityFunctions.ChangeActiveState(IconHolder, true);
			UtilityFunctions.ChangeActiveState(GlassMenu, false);
			UtilityFunctions.ChangeActiveState(LicensePlateMenu, false);
			UtilityFunctions.ChangeActiveState(NeonMenu, false);
			UtilityFunctions.ChangeActiveState(PaintMenu, false);
			UtilityFunctions.ChangeActiveState(SelectMenu, false);
			UtilityFunctions.ChangeActiveState(WheelMenu, false);
			
            EditCar = true;
			// currentLocation keeps its value from the previous category. MoveIcons(0) only clamps
			// it to this category's size and redraws the slots.
			MoveIcons(0);

			UtilityFunctions.ChangeActiveState(Icon_Left, true);
			UtilityFunctions.ChangeActiveState(Icon_Right, true);		
		
			break;

        case Menu.DecalMenu:

            UtilityFunctions.ChangeActiveState(CarMenu, false);
            UtilityFunctions.ChangeActiveState(DoneButton, true);
			UtilityFunctions.ChangeActiveState(IconHolder, true);
			UtilityFunctions.ChangeActiveState(GlassMenu, false);
			UtilityFunctions.ChangeActiveState(LicensePlateMenu, false);
			UtilityFunctions.ChangeActiveState(NeonMenu, false);
			// Decals show the PaintMenu panel and raise no camera flag, so the rig stays wherever
			// it was.
			UtilityFunctions.ChangeActiveState(PaintMenu, true);
			UtilityFunctions.ChangeActiveState(SelectMenu, false);
			UtilityFunctions.ChangeActiveState(WheelMenu, false);

			MoveIcons(0);			

            UtilityFunctions.ChangeActiveState(Icon_Left, true);
            UtilityFunctions.ChangeActiveState(Icon_Right, true);	

            break;

		case Menu.GlassMenu:
		
			UtilityFunctions.ChangeActiveState(CarMenu, false);
            UtilityFunctions.ChangeActiveState(DoneButton, true);
			UtilityFunctions.ChangeActiveState(IconHolder, true);
			UtilityFunctions.ChangeActiveState(GlassMenu, true);
			UtilityFunctions.ChangeActiveState(LicensePlateMenu, false);
			UtilityFunctions.ChangeActiveState(NeonMenu, true);
			UtilityFunctions.ChangeActiveState(PaintMenu, false);
			UtilityFunctions.ChangeActiveState(SelectMenu, false);
			UtilityFunctions.ChangeActiveState(WheelMenu, false);
			
			// Glass and neon share one view: both panels are shown and EditGlass drives the
			// camera.
			EditGlass = true;						
			MoveIcons(0);
			
			UtilityFunctions.ChangeActiveState(Icon_Left, true);
            UtilityFunctions.ChangeActiveState(Icon_Right, true);				
			break;

		case Menu.LicensePlateMenu:
			
            UtilityFunctions.ChangeActiveState(CarMenu, false);
            UtilityFunctions.ChangeActiveState(DoneButton, true);
			UtilityFunctions.ChangeActiveState(IconHolder, false);
			UtilityFunctions.ChangeActiveState(GlassMenu, false);
			UtilityFunctions.ChangeActiveState(LicensePlateMenu, true);
			UtilityFunctions.ChangeActiveState(NeonMenu, false);
			UtilityFunctions.ChangeActiveState(PaintMenu, false);
			UtilityFunctions.ChangeActiveState(SelectMenu, false);
			UtilityFunctions.ChangeActiveState(WheelMenu, false);				
			EditLicensePlate = true;	
			// The lock art and the input follow CustomLicensePlate. The slot row and arrows are
			// hidden because plates have no item list.
			if (Singleton<CustomizationManager>.Instance.CustomLicensePlate)
			{
		        UtilityFunctions.ChangeActiveState(PlateUnlock, true);				
		        UtilityFunctions.ChangeActiveState(PlateLock, false);					
				LicensePlateInput.enabled = true;				
			}
			else
			{
				UtilityFunctions.ChangeActiveState(PlateUnlock, false);				
				UtilityFunctions.ChangeActiveState(PlateLock, true);		
				LicensePlateInput.enabled = false;
			}
			
            UtilityFunctions.ChangeActiveState(Icon_Left, false);
            UtilityFunctions.ChangeActiveState(Icon_Right, false);
											
			break;

		case Menu.NeonMenu:

            UtilityFunctions.ChangeActiveState(CarMenu, false);
            UtilityFunctions.ChangeActiveState(DoneButton, true);
			UtilityFunctions.ChangeActiveState(IconHolder, true);
			UtilityFunctions.ChangeActiveState(GlassMenu, true);
			UtilityFunctions.ChangeActiveState(LicensePlateMenu, false);
			UtilityFunctions.ChangeActiveState(NeonMenu, true);
			UtilityFunctions.ChangeActiveState(PaintMenu, false);
			UtilityFunctions.ChangeActiveState(SelectMenu, false);
			UtilityFunctions.ChangeActiveState(WheelMenu, false);
			
			EditGlass = true;			
			MoveIcons(0);
			
			UtilityFunctions.ChangeActiveState(Icon_Left, true);
            UtilityFunctions.ChangeActiveState(Icon_Right, true);				
            break;

		case Menu.PaintMenu:

            UtilityFunctions.ChangeActiveState(CarMenu, false);
            UtilityFunctions.ChangeActiveState(DoneButton, true);
            UtilityFunctions.ChangeActiveState(IconHolder, true);
			UtilityFunctions.ChangeActiveState(GlassMenu, false);
			UtilityFunctions.ChangeActiveState(LicensePlateMenu, false);
			UtilityFunctions.ChangeActiveState(NeonMenu, false);
			UtilityFunctions.ChangeActiveState(PaintMenu, true);
			UtilityFunctions.ChangeActiveState(SelectMenu, false);
			UtilityFunctions.ChangeActiveState(WheelMenu, false);
			
            UtilityFunctions.ChangeActiveState(Icon_Left, true);
			UtilityFunctions.ChangeActiveState(Icon_Right, true);	
			
			EditPaint = true;		
			
			// SelectedBody_1 is switched on here, and nothing in this class switches it off.
			SelectedBody_1.SetActive(true);		
			MoveIcons(0);
			break;

		case Menu.SelectMenu:
			
            UtilityFunctions.ChangeActiveState(CarMenu, false);
            UtilityFunctions.ChangeActiveState(DoneButton, false);
			UtilityFunctions.ChangeActiveState(IconHolder, false);
			UtilityFunctions.ChangeActiveState(GlassMenu, false);
			UtilityFunctions.ChangeActiveState(LicensePlateMenu, false);
			UtilityFunctions.ChangeActiveState(NeonMenu, false);
			UtilityFunctions.ChangeActiveState(PaintMenu, false);
			UtilityFunctions.ChangeActiveState(SelectMenu, true);
			UtilityFunctions.ChangeActiveState(WheelMenu, false);
			EditCar = true;
			break;


		// Wheel colors reuse the WheelMenu panel and the wheel camera view.
		case Menu.WheelColorMenu:
			
            UtilityFunctions.ChangeActiveState(CarMenu, false);
            UtilityFunctions.ChangeActiveState(DoneButton, true);
			UtilityFunctions.ChangeActiveState(IconHolder, true);
			UtilityFunctions.ChangeActiveState(GlassMenu, false);
			UtilityFunctions.ChangeActiveState(LicensePlateMenu, false);
			UtilityFunctions.ChangeActiveState(NeonMenu, false);
			UtilityFunctions.ChangeActiveState(PaintMenu, false);
			UtilityFunctions.ChangeActiveState(SelectMenu, false);
			UtilityFunctions.ChangeActiveState(WheelMenu, true);			
			EditWheels = true;	
			MoveIcons(0);
			UtilityFunctions.ChangeActiveState(Icon_Left, true);
            UtilityFunctions.ChangeActiveState(Icon_Right, true);	
		break;

        case Menu.WheelMenu:
			
            UtilityFunctions.ChangeActiveState(CarMenu, false);
            UtilityFunctions.ChangeActiveState(DoneButton, true);
			UtilityFunctions.ChangeActiveState(IconHolder, true);
			UtilityFunctions.ChangeActiveState(GlassMenu, false);
			UtilityFunctions.ChangeActiveState(LicensePlateMenu, false);
			UtilityFunctions.ChangeActiveState(NeonMenu, false);
			UtilityFunctions.ChangeActiveState(PaintMenu, false);
			UtilityFunctions.ChangeActiveState(SelectMenu, false);
			UtilityFunctions.ChangeActiveState(WheelMenu, true);			
			EditWheels = true;	
			MoveIcons(0);
			UtilityFunctions.ChangeActiveState(Icon_Left, true);
            UtilityFunctions.ChangeActiveState(Icon_Right, true);	
            break;
		}
	}
	
	/// <summary>
	/// Prices the item by type: cars by car_Costs of the selected car, the rest at flat prices.
	/// Equal money is enough, so Money 250 and PaintCost 100 leaves 150, and Money 100 leaves 0. On
	/// a shortfall only NMM opens and nothing else changes. CustomizationManager.UnlockItem
	/// receives only the type, not an item index.
	/// </summary>
	public void UnlockItem(CustomizationManager.TypeOfCustomization typeOfCustomization)
	{
		// A type without a case keeps cost 0 and passes the money check.
		int cost = 0;
		
		switch (typeOfCustomization)
		{
			case CustomizationManager.TypeOfCustomization.Car:
				
			cost = car_Costs[Singleton<CustomizationManager>.Instance.SelectedCar]	;
			
			break;
			
			case CustomizationManager.TypeOfCustomization.Decal:
			
			cost = DecalsCost;
			
			break;
			
			case CustomizationManager.TypeOfCustomization.Glass:
			
			cost = GlassCost;
			
			break;
			
			case CustomizationManager.TypeOfCustomization.Neon:
			
			cost = NeonCost;
			
			break;
			
			case CustomizationManager.TypeOfCustomization.LicensePlate:
			
			cost = LicensePlateCost;
			
			break;
			
			case CustomizationManager.TypeOfCustomization.Paint:
			
			cost = PaintCost;
		
			break;
			
			case CustomizationManager.TypeOfCustomization.Wheels:
			
			cost = WheelCost;
			
			break;
			
			case CustomizationManager.TypeOfCustomization.Wheels_Color:
			
			cost = WheelColorCost;
			
			break;
		}
		
		if (Singleton<SaveScore>.Instance.Money >= cost)
		{
            // FirstSpend is only ever moved from false to true here.
            if (!Singleton<SaveScore>.Instance.FirstSpend)
            {
                Singleton<SaveScore>.Instance.FirstSpend = true;
            }
            Singleton<AudioManager>.Instance.PlayBuySound();

            // Unlock, charge and save happen before the UI refresh. CheckCorrect runs after the
            // unlock, so CarCorrect can turn true and open the gated menus again.
            Singleton<CustomizationManager>.Instance.UnlockItem(typeOfCustomization);
			Singleton<SaveScore>.Instance.DecreaseMoney(cost);
			Singleton<SaveScore>.Instance.save_on_android();
			moneyLabel.text = Singleton<SaveScore>.Instance.Money.ToString();
			CheckCorrect();
			CheckGoogleAchievements();
			
			switch (typeOfCustomization)
			{
				// A car purchase opens SpecialOffer and sends a Boughtcar event through
				// Analytics.gua with the preview body's name.
				case CustomizationManager.TypeOfCustomization.Car:
                    SpecialOffer.SetActive(true);
                    Icon_Unlock.SetActive(false);
					Analytics.gua.sendEventHit("Boughtcar", _myCarUserControl.Body.name, null, -1);
				
					break;
				case CustomizationManager.TypeOfCustomization.Decal:
                    Icon_Unlock.SetActive(false);
                    break;
				case CustomizationManager.TypeOfCustomization.Glass:
                    Icon_Unlock.SetActive(false);
                    break;
				case CustomizationManager.TypeOfCustomization.Neon:
                    Icon_Unlock.SetActive(false);
                    break;
				case CustomizationManager.TypeOfCustomization.Paint:
                    Icon_Unlock.SetActive(false);
                    break;
				// The plate case re-enters ChangeMenu, which swaps the lock art, enables the input
				// and hides the badge.
				case CustomizationManager.TypeOfCustomization.LicensePlate:
					ChangeMenu(Menu.LicensePlateMenu);
					break;
				case CustomizationManager.TypeOfCustomization.Wheels:
                    Icon_Unlock.SetActive(false);
                    break;
				case CustomizationManager.TypeOfCustomization.Wheels_Color:
                    Icon_Unlock.SetActive(false);
                    break;
			}
			
			
		
		
                    // Redraws the slot lock overlays so the new ownership shows.
                    SetIcons();
		}
		else
		{
            NMM.SetActive(true);
		}
	
	}
	
    /// <summary>
    /// Finds the object named GoogleGamesManager on each call and asks its GoogleScript to check
    /// achievements. If the object is absent, nothing happens.
    /// </summary>
    private void CheckGoogleAchievements()
    {
        GameObject GoogleGamesManager = GameObject.Find("GoogleGamesManager");
        if (GoogleGamesManager != null)
        {
            GoogleGamesManager.GetComponent<GoogleScript>().CheckAchievements();
        }
    }

	
	
	/// <summary>
	/// Applies the clicked item at once: the manager's Selected value is set even when the item is
	/// not owned, and the badge then shows its price. SetCarCustomization then applies the choice
	/// to the preview.
	/// </summary>
	void UpdateCustomization(int num)
	{
		int maxAmount = 0;
		
		switch (currentMenuState)
		{
			case Menu.CarMenu:
			maxAmount = Constants.CARS_AVAILABLE_AMOUNT;
			break;
			case Menu.DecalMenu:
			maxAmount = Constants.DECAL_AVAILABLE_AMOUNT;
			break;
			case Menu.GlassMenu:
			maxAmount = Constants.GLASS_AVAILABLE_AMOUNT;
			break;
			case Menu.NeonMenu:
			maxAmount = Constants.NEON_AVAILABLE_AMOUNT;
			break;
			case Menu.PaintMenu:
			maxAmount = Constants.PAINT_AVAILABLE_AMOUNT;
			break;
			case Menu.WheelColorMenu:
			maxAmount = Constants.WHEELS_COLOR_AVAILABLE_AMOUNT;
			break;
			case Menu.WheelMenu:
			maxAmount = Constants.WHEELS_AVAILABLE_AMOUNT;
			break;
			default:
			return;
		}
		
		// Indices outside 0 to maxAmount - 1 are ignored. With 8 decals, num 8 returns before any
		// selection changes.
		if (maxAmount <= 0)
			return;
		if (num >= maxAmount)
			return;
		if (num < 0)
			return;
		
		int cost;
		bool isBought;
		
		switch (currentMenuState)
		{
			case Menu.CarMenu:
			cost = car_Costs[num];
			isBought = Singleton<CustomizationManager>.Instance.Bought_Cars[num];
                // For cars, the plate text is stored before SelectedCar changes and ChangeCar
                // rebuilds the preview.
                Singleton<CustomizationManager>.Instance.LicensePlate = LicensePlateInput.value;
			Singleton<CustomizationManager>.Instance.SelectedCar = num;
            ChangeCar();				
			break;
			
			case Menu.DecalMenu:
			cost = DecalsCost;
			isBought = Singleton<CustomizationManager>.Instance.Bought_Decal[num];
			Singleton<CustomizationManager>.Instance.SelectedDecals = num;
			break;
			
			case Menu.GlassMenu:
			cost = GlassCost;
			isBought = Singleton<CustomizationManager>.Instance.Bought_Glass[num];
			Singleton<CustomizationManager>.Instance.SelectedGlass = num;
			break;
			
			
			case Menu.NeonMenu:
			cost = NeonCost;
			isBought = Singleton<CustomizationManager>.Instance.Bought_Neon[num];
			Singleton<CustomizationManager>.Instance.SelectedNeon = num;
			break;
			
			case Menu.PaintMenu:
			cost = PaintCost;
			isBought = Singleton<CustomizationManager>.Instance.Bought_Paint[num];
			Singleton<CustomizationManager>.Instance.SelectedPaint = num;
			break;
			
			case Menu.WheelColorMenu:
			cost = WheelColorCost;
			isBought = Singleton<CustomizationManager>.Instance.Bought_Wheels_Color[num];
			Singleton<CustomizationManager>.Instance.SelectedWheelsColor = num; 
			break;
			
			case Menu.WheelMenu:
			cost = WheelCost;
			isBought = Singleton<CustomizationManager>.Instance.Bought_Wheels[num]; 
			Singleton<CustomizationManager>.Instance.SelectedWheels =  num;
			break;
			
			default:
			return;
		}
		
		
		// Owned items hide the badge. Unowned ones show it with the price written into its
		// CostLabel child.
		if (isBought)
		{
			UtilityFunctions.ChangeActiveState(Icon_Unlock, false);
		}
		else
		{
			UtilityFunctions.ChangeActiveState(Icon_Unlock, true);
			
			Icon_Unlock.transform.Find("CostLabel").GetComponent<UILabel>().text = cost.ToString();
		}
		
        Singleton<CustomizationManager>.Instance.SetCarCustomization();
	}
	
	
	/// <summary>
	/// Shifts the first-slot index by direction, then clamps it so the last slot shows the last
	/// item. lateral_icon_number is the slot count minus one: 4 slots and 10 cars give a maximum of
	/// 10 - 3 - 1 = 6, which shows items 6 to 9.
	/// </summary>
	void MoveIcons(int direction)
	{
		currentLocation += direction;
		int lateral_icon_number = icons.Length - 1;
		switch (currentMenuState)
		{
		case Menu.CarMenu:
			
			if (currentLocation + lateral_icon_number >= Constants.CARS_AVAILABLE_AMOUNT)
			{
				currentLocation = Constants.CARS_AVAILABLE_AMOUNT - lateral_icon_number - 1;
			}
			
			break;
		case Menu.DecalMenu:
			
			if (currentLocation + lateral_icon_number >= Constants.DECAL_AVAILABLE_AMOUNT)
			{
				currentLocation = Constants.DECAL_AVAILABLE_AMOUNT - lateral_icon_number - 1;
			}
			
			break;
		case Menu.GlassMenu:
			
			if (currentLocation + lateral_icon_number >= Constants.GLASS_AVAILABLE_AMOUNT)
			{
				currentLocation = Constants.GLASS_AVAILABLE_AMOUNT - lateral_icon_number - 1;
			}
			
			break;
		case Menu.NeonMenu:
			
			if (currentLocation + lateral_icon_number >= Constants.NEON_AVAILABLE_AMOUNT)
			{
				currentLocation = Constants.NEON_AVAILABLE_AMOUNT - lateral_icon_number - 1;
			}
			
			break;
		// WheelColorMenu pages against PAINT_AVAILABLE_AMOUNT.
		case Menu.PaintMenu:
		case Menu.WheelColorMenu:
			
			if (currentLocation + lateral_icon_number >= Constants.PAINT_AVAILABLE_AMOUNT)
			{
				currentLocation = Constants.PAINT_AVAILABLE_AMOUNT - lateral_icon_number - 1;
			}
			
			break;
		
		case Menu.WheelMenu:
			
			if (currentLocation + lateral_icon_number >= Constants.WHEELS_AVAILABLE_AMOUNT)
			{
				currentLocation = Constants.WHEELS_AVAILABLE_AMOUNT - lateral_icon_number - 1;
			}
			
			break;
		}
		// The lower bound is applied last, so it also catches a negative upper bound. With 2 items
		// and 4 slots, 2 - 3 - 1 = -2 becomes 0.
		if (currentLocation < 0)
			currentLocation = 0;
		
		SetIcons();
	}
	
	/// <summary>
	/// Fills each slot with the texture and lock overlay for item currentLocation + index, sizing
	/// the slot per category. Slots whose item falls outside the category keep their previous
	/// texture and overlay. In SelectMenu, LicensePlateMenu or None the method returns at the first
	/// slot.
	/// </summary>
	void SetIcons()
	{		
		for (int index = 0, actualSelectedItem = currentLocation; index < icons.Length; index++, actualSelectedItem++)
		{
			GameObject tempIcon = icons[index];
			GameObject tempLocked = tempIcon.transform.Find("Locked").gameObject;
			UITexture tempTexture = tempIcon.transform.Find("Icon").GetComponent<UITexture>();

            switch (currentMenuState)
            {

                case Menu.CarMenu:

                    tempTexture.width = 128;
                    tempTexture.height = 128;

                    if (actualSelectedItem < Constants.CARS_AVAILABLE_AMOUNT && actualSelectedItem >= 0)
                    {
                        tempTexture.mainTexture = car_buttons[actualSelectedItem];
                        // The Locked child shows when the item is not bought.
                        UtilityFunctions.ChangeActiveState(tempLocked, !Singleton<CustomizationManager>.Instance.Bought_Cars[actualSelectedItem]);
                    }

                    break;

                case Menu.DecalMenu:

                    tempTexture.width = 128;
                    tempTexture.height = 101;

                    if (actualSelectedItem < Constants.DECAL_AVAILABLE_AMOUNT && actualSelectedItem >= 0)
                    {
                        tempTexture.mainTexture = decal_buttons[actualSelectedItem];
                        UtilityFunctions.ChangeActiveState(tempLocked, !Singleton<CustomizationManager>.Instance.Bought_Decal[actualSelectedItem]);
                    }

                    break;

                case Menu.GlassMenu:

                    tempTexture.width = 137;
                    tempTexture.height = 137;

                    if (actualSelectedItem < Constants.GLASS_AVAILABLE_AMOUNT && actualSelectedItem >= 0)
                    {
                        tempTexture.mainTexture = glass_buttons[actualSelectedItem];
                        UtilityFunctions.ChangeActiveState(tempLocked, !Singleton<CustomizationManager>.Instance.Bought_Glass[actualSelectedItem]);
                    }

                    break;

                case Menu.NeonMenu:

                    tempTexture.width = 90;
                    tempTexture.height = 90;

                    if (actualSelectedItem < Constants.NEON_AVAILABLE_AMOUNT && actualSelectedItem >= 0)
                    {
                        tempTexture.mainTexture = neon_buttons[actualSelectedItem];
                        UtilityFunctions.ChangeActiveState(tempLocked, !Singleton<CustomizationManager>.Instance.Bought_Neon[actualSelectedItem]);
                    }

                    break;
				
                case Menu.PaintMenu:

                    tempTexture.width = 110;
                    tempTexture.height = 85;

                    if (actualSelectedItem < Constants.PAINT_AVAILABLE_AMOUNT && actualSelectedItem >= 0)
                    {
                        tempTexture.mainTexture = paint_buttons[actualSelectedItem];
                        UtilityFunctions.ChangeActiveState(tempLocked, !Singleton<CustomizationManager>.Instance.Bought_Paint[actualSelectedItem]);
                    }

                    break;

                case Menu.WheelMenu:

                    tempTexture.width = 90;
                    tempTexture.height = 90;

                    if (actualSelectedItem < Constants.WHEELS_AVAILABLE_AMOUNT && actualSelectedItem >= 0)
                    {
                        tempTexture.mainTexture = wheel_buttons[actualSelectedItem];
                        UtilityFunctions.ChangeActiveState(tempLocked, !Singleton<CustomizationManager>.Instance.Bought_Wheels[actualSelectedItem]);
                    }

                    break;

                case Menu.WheelColorMenu:

                    tempTexture.width = 90;
                    tempTexture.height = 90;

                    // Wheel color slots use the wheel textures and wheel range, but the ownership
                    // comes from Bought_Wheels_Color.
                    if (actualSelectedItem < Constants.WHEELS_AVAILABLE_AMOUNT && actualSelectedItem >= 0)
                    {
                        tempTexture.mainTexture = wheel_buttons[actualSelectedItem];
                        UtilityFunctions.ChangeActiveState(tempLocked, !Singleton<CustomizationManager>.Instance.Bought_Wheels_Color[actualSelectedItem]);
                    }

                    break;

                default:

                    return;
            }

		}
	}
	
	
	/// <summary>
	/// Refreshes CarCorrect from CustomizationManager. While the plate menu is open, it also
	/// enables the input only if the custom plate is unlocked. Exits and purchases call this before
	/// reading CarCorrect.
	/// </summary>
	void CheckCorrect()
	{
		CarCorrect = Singleton<CustomizationManager>.Instance.CheckCorrect();
		
		if (LicensePlateMenu.activeSelf)
		{
			if (!Singleton<CustomizationManager>.Instance.CustomLicensePlate)
			{				
				LicensePlateInput.enabled = false;
			}
			else
			{				
				LicensePlateInput.enabled = true;
			}
		}
	}
}
