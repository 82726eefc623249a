/*
 * Keeps the player's car customization: the selected car, paint, decal, wheels, wheel colour,
 * glass and neon, which items of each are owned, and the licence-plate text. SaveCar writes all of
 * it to PlayerPrefs under fixed keys and LoadCar reads it back. Reset restores the defaults and
 * writes them. InstantiateCar spawns the selected prefab, and SetCarCustomization paints it from
 * the selections. CheckCorrect copies each owned selection into the original* snapshot, and
 * BackToOriginal copies that snapshot back over the selections, so a preview can be tried and then
 * reverted to the last owned setup.
 */
using UnityEngine;
using System;

/*
 * This script that can customize your car
 */
public class CustomizationManager : Singleton<CustomizationManager> {

    #region variables
    #region Editor Variables
	/// <summary>
	/// Prefabs indexed by SelectedCar in InstantiateCar; nothing checks the range there, so
	/// SelectedCar must be a valid index when a car is spawned.
	/// </summary>
	[SerializeField]
	private GameObject[] carPrefabs   = new GameObject[Constants.CARS_AVAILABLE_AMOUNT];

    /// <summary>
    /// One palette serves both the body paint (SelectedPaint) and the wheel colour
    /// (SelectedWheelsColor); SetCarCustomization skips either one when its index falls outside
    /// this array.
    /// </summary>
    [SerializeField]
    private Color[] carColors         = new Color[Constants.PAINT_AVAILABLE_AMOUNT];

    /// <summary>
    /// Decal textures are offset by one: decal 0 is the car's own texture, so decal n reads element
    /// n - 1 (see GetCurrentTexture).
    /// </summary>
    [SerializeField]
    private Texture[] otherTextures	= new Texture[Constants.DECAL_AVAILABLE_AMOUNT];
    #endregion

    /// <summary>
    /// Current selections, each an index into its category; SaveCar writes them, LoadCar reads them
    /// and CheckCorrect checks them against the bought arrays.
    /// </summary>
    [HideInInspector]
    public int SelectedCar = 0,
               SelectedPaint = 0,
               SelectedDecals = 0,
               SelectedWheels = 0,
               SelectedWheelsColor = 0,
               SelectedGlass = 0,
               SelectedNeon = 0;

    /// <summary>
    /// Text written to both plate labels by SetCarCustomization; Reset puts it back to this
    /// default.
    /// </summary>
    [HideInInspector]
    public string LicensePlate = "Zenmerex";

    /// <summary>
    /// Set once the plate is unlocked through UnlockItem(LicensePlate); saved and loaded as 0 or 1.
    /// </summary>
    public bool CustomLicensePlate = false;

    /// <summary>
    /// The last car spawned by InstantiateCar, which is also returned to its caller.
    /// </summary>
    private GameObject currentCar;
    /// <summary>
    /// Component of currentCar that supplies the body, wheels and plate labels to
    /// SetCarCustomization; it is only assigned by InstantiateCar, and SetCarCustomization needs it
    /// to be non-null.
    /// </summary>
    private CarUserControl theCarUserControl;
    /// <summary>
    /// Body texture of the freshly spawned car, captured before customization overwrites it, and
    /// returned by GetCurrentTexture for decal 0.
    /// </summary>
    private Texture standardTexture;

    #region purchases
	/// <summary>
	/// Ownership flags per item index, true meaning owned. The getters below return these same
	/// arrays, so callers can change them. Reset swaps in new arrays, so references taken earlier
	/// keep pointing at the old ones.
	/// </summary>
	private bool[] bought_Cars		 = new bool[Constants.CARS_AVAILABLE_AMOUNT];
	private bool[] bought_Paint		 = new bool[Constants.PAINT_AVAILABLE_AMOUNT];
    private bool[] bought_Decal = new bool[Constants.PAINT_AVAILABLE_AMOUNT];
	private bool[] bought_Wheels = new bool[Constants.WHEELS_AVAILABLE_AMOUNT];
    private bool[] bought_Wheels_Color = new bool[Constants.WHEELS_COLOR_AVAILABLE_AMOUNT];
    private bool[] bought_Glass  = new bool[Constants.GLASS_AVAILABLE_AMOUNT];
    private bool[] bought_Neon   = new bool[Constants.NEON_AVAILABLE_AMOUNT];
    #endregion

    /// <summary>
    /// Last selection per category that CheckCorrect found owned; BackToOriginal restores from
    /// these. They start at 0 and are never saved.
    /// </summary>
    private int originalSelectedCar;
    private int originalSelectedPaint;
    private int originalSelectedDecals;
    private int originalSelectedWheels;
    private int originalSelectedWheelsColor;
    private int originalSelectedGlass;
    private int originalSelectedNeon;

    #endregion
    #region Setters and Getters

    public int OriginalSelectedCar { get { return originalSelectedCar; } }
    public int OriginalSelectedPaint { get { return originalSelectedPaint; } }
    public int OriginalSelectedDecals { get { return originalSelectedDecals; } }
    public int OriginalSelectedWheels { get { return originalSelectedWheels; } }
    public int OriginalSelectedWheelsColor { get { return originalSelectedWheelsColor; } }
    public int OriginalSelectedGlass { get { return originalSelectedGlass; } }
    public int OriginalSelectedNeon { get { return originalSelectedNeon; } }

	public bool[] Bought_Cars { get { return bought_Cars;  } }
	public bool[] Bought_Paint { get { return bought_Paint;  } }
	public bool[] Bought_Decal { get { return bought_Decal; } }
	public bool[] Bought_Wheels { get { return bought_Wheels; } }
    public bool[] Bought_Wheels_Color { get { return bought_Wheels_Color; } }
	public bool[] Bought_Glass { get { return bought_Glass; } }
    public bool[] Bought_Neon { get { return bought_Neon; } }

	#endregion
	#region Core Methods {virtual/override optional - not used or only partly used in every class}
	/// <summary>
	/// Only calls the base Awake; nothing is loaded until Initialize runs.
	/// </summary>
	protected override void Awake () {
		// Nothing to do here...
		base.Awake();
	}
	
	/// <summary>
	/// Loads the stored customization. It runs after SaveScore.Initialize, which on a first run
	/// calls Reset here, so the keys exist before they are read.
	/// </summary>
	public void Initialize () {
        LoadCar();
	}

    /// <summary>
    /// Resets everything by clearing everything out and setting every bought to false.
    /// </summary>
    public void Reset() {
        // Every category goes back to its first item.
        SelectedCar           = 0;
        SelectedPaint         = 0;
        SelectedDecals        = 0;
        SelectedWheels        = 0;
        SelectedWheelsColor   = 0;
        SelectedGlass         = 0;
        SelectedNeon          = 0;

        LicensePlate          = "Zenmerex";

        // The new arrays clear every ownership flag. Only index 0 of cars, paint and decals is
        // then granted, so a fresh save owns the starting car, paint and decal, while the wheels,
        // wheel colour, glass and neon flags all stay false.
        bought_Cars           = new bool[Constants.CARS_AVAILABLE_AMOUNT];
        bought_Paint          = new bool[Constants.PAINT_AVAILABLE_AMOUNT];
        bought_Decal          = new bool[Constants.PAINT_AVAILABLE_AMOUNT];
        bought_Wheels         = new bool[Constants.WHEELS_AVAILABLE_AMOUNT];
        bought_Wheels_Color   = new bool[Constants.WHEELS_COLOR_AVAILABLE_AMOUNT];
        bought_Glass          = new bool[Constants.GLASS_AVAILABLE_AMOUNT];
        bought_Neon           = new bool[Constants.NEON_AVAILABLE_AMOUNT];
        
        bought_Paint[0]       = true;                   
        bought_Cars[0]        = true;                   
        bought_Decal[0]       = true;

        // Writes the defaults straight away so LoadCar finds them.
        SaveCar();
    }

    /// <summary>
    /// Saves all of the customization.
    /// </summary>
    public void SaveCar() {
        // Writes every selection, the plate flag and text, and one 0/1 key per item for each
        // ownership array. The key names must match those in LoadCar exactly; for example, car 2
        // is stored as Bought_Car_2.
        int i = 0;

        PlayerPrefs.SetInt("SelectedCar", SelectedCar);
        PlayerPrefs.SetInt("SelectedPaint", SelectedPaint);
        PlayerPrefs.SetInt("SelectedDecals", SelectedDecals);
        PlayerPrefs.SetInt("SelectedWheels", SelectedWheels);
        PlayerPrefs.SetInt("SelectedWheelsColor", SelectedWheelsColor);
        PlayerPrefs.SetInt("SelectedGlass", SelectedGlass);
        PlayerPrefs.SetInt("SelectedNeon", SelectedNeon);
        PlayerPrefs.SetInt("CustomLicensePlate", CustomLicensePlate ? 1 : 0);
        PlayerPrefs.SetString("LicensePlate", LicensePlate);

        for(i = 0; i < Constants.CARS_AVAILABLE_AMOUNT; ++i) {
            // A Car_FirstSave_ key is written as 0 for every car; nothing in this class reads it.
            PlayerPrefs.SetInt("Car_FirstSave_" + i, 0);
            PlayerPrefs.SetInt("Bought_Car_" + i, bought_Cars[i] ? 1 : 0);
        }

        for (i = 0; i < Constants.PAINT_AVAILABLE_AMOUNT; ++i) {
            PlayerPrefs.SetInt("Bought_Paint_" + i, Bought_Paint[i] ? 1 : 0);
        }

        for (i = 0; i < Constants.DECAL_AVAILABLE_AMOUNT; ++i) {
            PlayerPrefs.SetInt("Bought_Decal_" + i, Bought_Decal[i] ? 1 : 0);
        }

        for (i = 0; i < Constants.WHEELS_AVAILABLE_AMOUNT; ++i) {
            PlayerPrefs.SetInt("Bought_Wheels_" + i, Bought_Wheels[i] ? 1 : 0);
        }

        for (i = 0; i < Constants.WHEELS_COLOR_AVAILABLE_AMOUNT; ++i) {
            PlayerPrefs.SetInt("Bought_Wheels_Color_" + i, Bought_Wheels_Color[i] ? 1 : 0);
        }

        for (i = 0; i < Constants.GLASS_AVAILABLE_AMOUNT; ++i) {
            PlayerPrefs.SetInt("Bought_Glass_" + i, Bought_Glass[i] ? 1 : 0);
        }

        for (i = 0; i < Constants.NEON_AVAILABLE_AMOUNT; ++i) {
            PlayerPrefs.SetInt("Bought_Neon_" + i, Bought_Neon[i] ? 1 : 0);
        }
    }
	#endregion
	#region public methods
    /// <summary>
    /// Gets the decal texture depending on selected. If selected decal is 0 (which is the standard no shader decal) then it will give the standard texture.
    /// </summary>
    /// <returns>The decal texture.</returns>
    public Texture GetCurrentTexture() {
        // Stays null when the decal index is past the end of otherTextures.
        Texture texture = null;

        // Worked example: SelectedDecals 0 gives index -1 and the car's own texture;
        // SelectedDecals 3 gives otherTextures[2], or null if the array has three or fewer
        // entries.
        int index = (SelectedDecals - 1); //-1 because we start counting our paints from 1 (because 0 is the standard texture from car)

        if (index < 0) {
            texture = standardTexture;
        } else if (index < otherTextures.Length) {
            texture = otherTextures[index];
        }

        return texture;
    }
    /// <summary>
    /// Instantiates the car and applies the selected customization to the created car.
    /// </summary>
    /// <returns>The car.</returns>
    public GameObject InstantiateCar() {
        // Spawns a new copy of the selected prefab on every call.
        currentCar		  = (GameObject)Instantiate(carPrefabs[SelectedCar]);
        theCarUserControl = currentCar.GetComponent<CarUserControl>();

        if(theCarUserControl != null) {
            // The body texture must be captured before SetCarCustomization replaces mainTexture,
            // or decal 0 would have no original texture to return.
            standardTexture = theCarUserControl.Body.renderer.material.mainTexture; //get the standard body texture material
            SetCarCustomization();
        }
        else {
            // Without the component the car is returned unpainted.
            Debug.LogError("The created car doesnt have a car user control script.");
        }

        return currentCar;
    }

    /// <summary>
    /// Paints the car held in theCarUserControl, so InstantiateCar must have found that component
    /// first. It reads the singleton instance's fields rather than this object's; the two are the
    /// same when this object is the instance.
    /// </summary>
    public void SetCarCustomization() {
        //set license plate
        if (theCarUserControl.FrontLicenseText != null) {
            // Front and back plates get the same text, and either label may be absent.
            theCarUserControl.FrontLicenseText.text = CustomizationManager.Instance.LicensePlate;
        }

        if (theCarUserControl.BackLicenseText != null) {
            theCarUserControl.BackLicenseText.text = CustomizationManager.Instance.LicensePlate;
        }

        //set color of car
        Material[] materials = theCarUserControl.Body.GetComponent<MeshRenderer>().materials;

        // Every body material gets the palette colour and the decal texture; an out-of-range paint
        // index leaves the body as spawned.
        if (CustomizationManager.Instance.SelectedPaint >= 0 && CustomizationManager.Instance.SelectedPaint < CustomizationManager.Instance.carColors.Length) {
            foreach(Material mat in materials) {
                mat.color       = CustomizationManager.Instance.carColors[CustomizationManager.Instance.SelectedPaint];
                mat.mainTexture = CustomizationManager.Instance.GetCurrentTexture();
            }
        }

        //set wheels
        foreach (GameObject wheel in theCarUserControl.wheels) {
            // Wheels without a MeshRenderer are skipped; the others take their colour from the
            // same palette as the body.
            MeshRenderer mrenderer = wheel.GetComponent<MeshRenderer>();

            if (mrenderer != null) {
                materials = mrenderer.materials;

                if (CustomizationManager.Instance.SelectedWheelsColor >= 0 && CustomizationManager.Instance.SelectedWheelsColor < CustomizationManager.Instance.carColors.Length) {
                    foreach (Material mat in materials) {
                        mat.color = CustomizationManager.Instance.carColors[CustomizationManager.Instance.SelectedWheelsColor];
                    }
                }
            }
        }

        //render cubemaps
        if (PlayerPrefs.GetInt("HighQualityCars") == 1) {
            // Reached only when the HighQualityCars preference, written by SaveScore.QualityCar,
            // is 1. It runs after all colours are set, and the body and each wheel regenerate
            // their reflection only if they carry the component.
            RenderCubemapReflection reflectionScript = theCarUserControl.Body.GetComponent<RenderCubemapReflection>();

            if (reflectionScript != null) {
                reflectionScript.Regenerate();
            }

            foreach (GameObject wheel in theCarUserControl.wheels) {
                reflectionScript = wheel.GetComponent<RenderCubemapReflection>();

                if (reflectionScript != null) {
                    reflectionScript.Regenerate();
                }
            }
        }
    }

    /// <summary>
    /// Loads all the data for customization.
    /// </summary>
    public void LoadCar() {
        // Mirror of SaveCar: it reads the same keys into the selections and fills the existing
        // ownership arrays in place. A key that was never written reads as 0, which means the
        // first item or not owned.
        int i = 0;
        SelectedCar         = PlayerPrefs.GetInt("SelectedCar");
        SelectedPaint       = PlayerPrefs.GetInt("SelectedPaint");
        SelectedDecals      = PlayerPrefs.GetInt("SelectedDecals");
        SelectedWheels      = PlayerPrefs.GetInt("SelectedWheels");
        SelectedWheelsColor = PlayerPrefs.GetInt("SelectedWheelsColor");
        SelectedGlass       = PlayerPrefs.GetInt("SelectedGlass");
        SelectedNeon        = PlayerPrefs.GetInt("SelectedNeon");
        // Only a stored 1 counts as true.
        CustomLicensePlate  = PlayerPrefs.GetInt("CustomLicensePlate") == 1 ? true : false;

        LicensePlate        = PlayerPrefs.GetString("LicensePlate");

        for(i = 0; i < Constants.CARS_AVAILABLE_AMOUNT; ++i) {
            bought_Cars[i]        = PlayerPrefs.GetInt("Bought_Car_" + i) == 1 ? true : false;
        }

        for(i = 0; i < Constants.PAINT_AVAILABLE_AMOUNT; ++i) {
            Bought_Paint[i]       = PlayerPrefs.GetInt("Bought_Paint_" + i) == 1 ? true : false;
        }

        for(i = 0; i < Constants.DECAL_AVAILABLE_AMOUNT; ++i) {
            Bought_Decal[i]       = PlayerPrefs.GetInt("Bought_Decal_" + i) == 1 ? true : false;
        }

        for (i = 0; i < Constants.WHEELS_AVAILABLE_AMOUNT; ++i) {
            Bought_Wheels[i]      = PlayerPrefs.GetInt("Bought_Wheels_" + i) == 1 ? true : false;
        }

        for (i = 0; i < Constants.WHEELS_COLOR_AVAILABLE_AMOUNT; ++i) {
            Bought_Wheels_Color[i] = PlayerPrefs.GetInt("Bought_Wheels_Color_" + i) == 1 ? true : false;
        }

        for (i = 0; i < Constants.GLASS_AVAILABLE_AMOUNT; ++i) {
            Bought_Glass[i]       = PlayerPrefs.GetInt("Bought_Glass_" + i) == 1 ? true : false;
        }

        for(i = 0; i < Constants.NEON_AVAILABLE_AMOUNT; ++i) {
            Bought_Neon[i]        = PlayerPrefs.GetInt("Bought_Neon_" + i) == 1 ? true : false;
        }
    }


    /// <summary>
    /// Type of customization that the player can buy and unlock in the shop.
    /// </summary>
    public enum TypeOfCustomization {
        /// <summary>
        /// None and LicenPlateText set no flag in either UnlockItem overload.
        /// </summary>
        None,
        Car,
        Paint,
        Decal,
        Wheels,
        Wheels_Color,
        Glass,
        Neon,
        LicensePlate,
        LicenPlateText
    }

    /// <summary>
    /// Unlocks the selected customization item without id. Used to unlock the ID that is currently selected.
    /// </summary>
    /// <param name="typeOfCustomization">Type of customization.</param>
    public void UnlockItem(TypeOfCustomization typeOfCustomization) {
        // Unlocks whatever is currently selected in the given category by passing that selection
        // to the ID overload, which also saves. LicensePlate has no index, so it sets the flag and
        // writes only that one key.
        switch(typeOfCustomization) {
            case TypeOfCustomization.Car:          this.UnlockItem(typeOfCustomization, SelectedCar); break;
            case TypeOfCustomization.Decal:        this.UnlockItem(typeOfCustomization, SelectedDecals); break;
            case TypeOfCustomization.Glass:        this.UnlockItem(typeOfCustomization, SelectedGlass); break;
            case TypeOfCustomization.Neon:         this.UnlockItem(typeOfCustomization, SelectedNeon); break;
            case TypeOfCustomization.Paint:        this.UnlockItem(typeOfCustomization, SelectedPaint); break;
            case TypeOfCustomization.Wheels:       this.UnlockItem(typeOfCustomization, SelectedWheels); break;
            case TypeOfCustomization.Wheels_Color: this.UnlockItem(typeOfCustomization, SelectedWheelsColor); break;
            case TypeOfCustomization.LicensePlate: CustomLicensePlate = true; PlayerPrefs.SetInt("CustomLicensePlate", CustomLicensePlate ? 1 : 0); break;
        } 
    }

    /// <summary>
    /// Unlocks the selected customization item with an ID.
    /// </summary>
    /// <param name="typeOfCustomization">Type of customization.</param>
    /// <param name="ID">I.</param>
    public void UnlockItem(TypeOfCustomization typeOfCustomization, int ID) {
        // ID must be a valid index into the matching array. After the flag is set, SaveCar writes
        // the whole customization, including the current selections; it also runs for types that
        // have no case here.
        switch (typeOfCustomization) {
            case TypeOfCustomization.Car:          bought_Cars[ID]           = true; break;
            case TypeOfCustomization.Decal:        bought_Decal[ID]          = true; break;
            case TypeOfCustomization.Glass:        bought_Glass[ID]          = true; break;
            case TypeOfCustomization.Neon:         bought_Neon[ID]           = true; break;
            case TypeOfCustomization.Paint:        bought_Paint[ID]          = true; break;
            case TypeOfCustomization.Wheels:       bought_Wheels[ID]         = true; break;
            case TypeOfCustomization.Wheels_Color: bought_Wheels_Color[ID]   = true; break;
        }

        SaveCar();
    }
	#endregion
    #region Pseudo Core Methods {use only when no Awake() or Start() needed}
    /// <summary>
    /// Goes back to the customization you were previously in or last saved
    /// </summary>
    public void BackToOriginal() {
        // Undoes a preview by copying back the last selections CheckCorrect approved. Nothing is
        // saved here.
        SelectedCar = originalSelectedCar;
        SelectedPaint = OriginalSelectedPaint;
        SelectedDecals = OriginalSelectedDecals;
        SelectedWheels = OriginalSelectedWheels;
        SelectedWheelsColor = OriginalSelectedWheelsColor;
        SelectedGlass = OriginalSelectedGlass;
        SelectedNeon = OriginalSelectedNeon;
    }

    /// <summary>
    /// Checks if you haven't set any equipment that you haven't bought.
    /// </summary>
    /// <returns><c>true</c>, if customization goes correctly, <c>false</c> otherwise.</returns>
    public bool CheckCorrect() {
        // Each category passes if its item is owned. For every category except the car, an index
        // at or past that category's count also passes without a lookup. Example: SelectedWheels
        // equal to WHEELS_AVAILABLE_AMOUNT passes, while an unowned paint 2 fails.
        bool successfulCar    = this.Bought_Cars[SelectedCar],
             successfulWheels = SelectedWheels >= Constants.WHEELS_AVAILABLE_AMOUNT || this.Bought_Wheels[SelectedWheels],
             successfulPaint  = SelectedPaint >= Constants.PAINT_AVAILABLE_AMOUNT || this.Bought_Paint[SelectedPaint], 
             successfulWheelsColor = SelectedWheelsColor >= Constants.WHEELS_COLOR_AVAILABLE_AMOUNT || this.Bought_Wheels_Color[SelectedWheelsColor],
             successfulGlass  = SelectedGlass >= Constants.GLASS_AVAILABLE_AMOUNT || this.Bought_Glass[SelectedGlass],  
             successfulDecals = SelectedDecals >= Constants.DECAL_AVAILABLE_AMOUNT || this.Bought_Decal[SelectedDecals],  
             successfulNeon   = SelectedNeon >= Constants.NEON_AVAILABLE_AMOUNT || this.Bought_Neon[SelectedNeon];

        // Each passing category is committed on its own, even when others fail. Example: an owned
        // car with unowned paint updates originalSelectedCar, keeps the old paint snapshot and
        // returns false, so BackToOriginal reverts only the paint.
        if (successfulCar)
            originalSelectedCar = SelectedCar;
        if (successfulWheels)
            originalSelectedWheels = SelectedWheels;
        if (successfulPaint)
            originalSelectedPaint = SelectedPaint;
        if (successfulWheelsColor)
            originalSelectedWheelsColor = SelectedWheelsColor;
        if (successfulGlass)
            originalSelectedGlass = SelectedGlass;
        if (successfulDecals)
            originalSelectedDecals = SelectedDecals;
        if (successfulNeon)
            originalSelectedNeon = SelectedNeon;

        // True only when all seven categories pass.
        bool result = false;

        if (successfulCar && successfulWheels && successfulPaint &&  successfulWheelsColor && successfulGlass && successfulDecals && successfulNeon)
            result = true;

        return result;
    }
	#endregion
}
