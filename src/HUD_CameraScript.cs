using UnityEngine;

/// <summary>
/// On "UI Root" of a level: follows the pointer for the steering wheel, keeps the camera's watch
/// side, and pauses the level on Escape or its pause button.
/// </summary>
public class HUD_CameraScript : MonoBehaviour
{
    #region variables
    /// <summary>
    /// The local Euler angles of the camera pivot when the level starts.
    /// </summary>
    public Vector3 StartCamPosition;
    public GoToWatchSide GoToWatch;
    /// <summary>
    /// The pointer's screen position this frame, which NGUI_Steering reads.
    /// </summary>
    public Vector3 Tend;
    public LevelComplete TheLevelComplete;
    public PauseMenuScript ThePauseMenu;

    private MainCarScript theCar;
    #endregion
    #region Core Methods {virtual/override optional - not used or only partly used in every class}
    private void Update()
    {
        Tend = Input.mousePosition;
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Pause();
        }
    }
    #endregion
    #region public methods
    public void SetTarget(MainCarScript _car, CarController _carController)
    {
        theCar = _car;
    }

    /// <summary>
    /// Stops the car, keeping its velocity in SaveScore.CarVel for PauseMenuScript's resume, and
    /// shows the pause screen. Nothing happens while paused or once the level ended.
    /// </summary>
    public void Pause()
    {
        SaveScore save = Singleton<SaveScore>.Instance;
        if (theCar == null || save.Pause || save.level_comp || save.level_failed)
        {
            return;
        }
        save.CarVel = theCar.CarRigidBody.velocity;
        theCar.CarRigidBody.velocity = Vector3.zero;
        save.SetPause(-1f);
        Singleton<GameManager>.Instance.SwitchToSelectedGameState(GameManager.GameState.INGAME_PAUSE);
        TheLevelComplete.SwitchScreens();
        ThePauseMenu.enabled = true;
    }
    #endregion
    #region Enum
    /// <summary>
    /// The side the camera watches the car from.
    /// </summary>
    public enum GoToWatchSide
    {
        Start
    }
    #endregion
}
