using UnityEngine;

/// <summary>
/// On the car prefab: its customizable parts, driving from the HUD steering wheel and the
/// "Vertical" axis while the game is not paused, and its collisions reported to the level manager.
/// </summary>
public class CarUserControl : MonoBehaviour
{
    #region variables
    public GameObject Body;
    public GameObject[] wheels;
    public TextMesh FrontLicenseText;
    public TextMesh BackLicenseText;

    private CarController theCarController;
    private NGUI_Steering theSteeringWheel;
    #endregion
    #region Core Methods {virtual/override optional - not used or only partly used in every class}
    private void Start()
    {
        theCarController = GetComponent<CarController>();
        theSteeringWheel = FindObjectOfType<NGUI_Steering>();
    }

    private void FixedUpdate()
    {
        if (Singleton<SaveScore>.Instance.Pause || theCarController == null)
        {
            return;
        }
        float steering = theSteeringWheel != null ? theSteeringWheel.wheelAngleScaledToOne : 0f;
        float accel = Input.GetAxis("Vertical");
        theCarController.Move(steering, accel, accel, 0f);
    }

    private void OnCollisionEnter(Collision _collision)
    {
        GameObject levelManager = GameObject.Find("LevelManager");
        if (levelManager != null && levelManager.GetComponent<BaseParkingLevelManager>() != null)
        {
            levelManager.GetComponent<BaseParkingLevelManager>().CarCollided(_collision.gameObject);
        }
    }
    #endregion
}
