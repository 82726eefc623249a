/*
 * Spawns the player's customized car at the start of a level and connects it to the HUD camera,
 * the chase camera rig and the level manager. Start runs the setup in order: it calls SaveScore's
 * SetPause, instantiates the car, caches its rigidbody and Joint transform, points the HUD camera
 * at it, places it on parking spot 0, enables driving and starts a coroutine to unpause after half
 * a second. MyCar, CarRigidBody and CarJoint return those cached references once Start has run.
 */
using UnityEngine;

public class MainCarScript : MonoBehaviour
{
	public bool ActivateFlashBack;

	[HideInInspector]
	public bool FlashBackCrash;

	[HideInInspector]
	public bool FlashBackDrive;

	[HideInInspector]
	public bool FBD;

	[HideInInspector]
	public Texture2D APzero;

	private GameObject myCar;

	private Rigidbody carRigidBody;

	private Transform carJoint;

	private HUD_CameraScript myCameraScript;

	private BaseParkingLevelManager theLevelManager;

	public GameObject MyCar
	{
		get
		{
			return this.myCar;
		}
	}

	public Rigidbody CarRigidBody
	{
		get
		{
			return this.carRigidBody;
		}
	}

	public Transform CarJoint
	{
		get
		{
			return this.carJoint;
		}
	}

	private void Start()
	{
		Singleton<SaveScore>.Instance.SetPause(-1f);
		Singleton<SaveScore>.Instance.StarsCollected = 0;
		this.myCar = Singleton<CustomizationManager>.Instance.InstantiateCar();
		this.carRigidBody = UtilityFunctions.GetSafeComponent<Rigidbody>(this.myCar);
		this.carJoint = UtilityFunctions.SecureTransformFind("Joint", this.myCar.transform);
		GameObject found = UtilityFunctions.SecureGameObjectFind("UI Root");
		if (found != null)
		{
			this.myCameraScript = found.GetComponent<HUD_CameraScript>();
			if (this.myCameraScript == null)
			{
				Debug.LogError("No Hud CameraScript was found.");
			}
			else
			{
				// SetTarget must come before CameraFunction, which uses myCameraScript. This call
				// is reached only when the HUD script was found.
				this.myCameraScript.SetTarget(this, this.MyCar.GetComponent<CarController>());
				this.CameraFunction(HUD_CameraScript.GoToWatchSide.Start);
			}
		}
		this.transform.Find("Car Camera Rig1").GetComponent<ProtectCameraFromWallClip>().originalDist = 15f;
		found = UtilityFunctions.SecureGameObjectFind("LevelManager");
		if (found != null)
		{
			this.theLevelManager = found.GetComponent<BaseParkingLevelManager>();
			if (this.theLevelManager != null)
			{
				found = UtilityFunctions.SecureGameObjectFind("Arrow");
				this.theLevelManager.SetDirectionalArrow(found != null ? found.GetComponent<DirectionalArrow>() : null);
				// Placement needs the level manager. Without one, the car stays wherever
				// InstantiateCar put it.
				this.SetCarPosition();
			}
		}
		this.CarFunction(true);
		base.StartCoroutine(Singleton<SaveScore>.Instance.UnPauseAfterDuration(0.5f));
	}

	/// <summary>
	/// SET turns the controller, user input and car audio on or off together. The arrow is shown,
	/// and the rigidbody is unconstrained with gravity on, whatever SET is.
	/// </summary>
	public void CarFunction(bool SET)
	{
		GameObject arrow = UtilityFunctions.SecureGameObjectFind("Arrow");
		if (arrow != null)
		{
			arrow.renderer.enabled = true;
		}
		this.MyCar.GetComponent<CarController>().enabled = SET;
		this.MyCar.GetComponent<CarUserControl>().enabled = SET;
		this.MyCar.GetComponent<CarAudio>().enabled = SET;
		this.MyCar.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
		this.MyCar.GetComponent<Rigidbody>().useGravity = true;
	}

	public void CameraFunction(HUD_CameraScript.GoToWatchSide direction)
	{
		this.transform.Find("Car Camera Rig1").GetComponent<ProtectCameraFromWallClip>().originalDist = 15f;
		this.transform.Find("Car Camera Rig1").GetComponent<AutoCam>().SetTarget(this.MyCar.transform);
		// Both branches set GoToWatch. Only Start also snaps the rig's inner Pivot to
		// StartCamPosition.
		if (direction != HUD_CameraScript.GoToWatchSide.Start)
		{
			this.myCameraScript.GoToWatch = direction;
		}
		else
		{
			this.myCameraScript.GoToWatch = direction;
			this.transform.Find("Car Camera Rig1").transform.Find("Pivot").transform.Find("Pivot").transform.localEulerAngles = this.myCameraScript.StartCamPosition;
		}
	}

	private void SetCarPosition()
	{
		if (this.theLevelManager != null)
		{
			GameObject parkingSpotGameObject = this.theLevelManager.GetLevel().GetParkingSpotGameObject(0);
			if (parkingSpotGameObject != null)
			{
				// Copies both the position and the rotation of spot 0. TimesParked goes up only
				// when the spot exists.
				this.myCar.transform.position = parkingSpotGameObject.transform.position;
				this.myCar.transform.eulerAngles = parkingSpotGameObject.transform.eulerAngles;
				this.theLevelManager.TimesParked++;
			}
		}
	}
}
