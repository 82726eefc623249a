using UnityEngine;

/// <summary>
/// On a parking spot: reports the car standing in it to the level manager.
/// </summary>
public class ParkingSpotTrigger : MonoBehaviour
{
    #region variables
    public BaseParkingLevelManager theLevelManager;
    public bool CarShouldBeFacingTheSameDirection;
    #endregion
    #region Core Methods {virtual/override optional - not used or only partly used in every class}
    private void OnTriggerStay(Collider _other)
    {
        if (theLevelManager != null)
        {
            theLevelManager.CarInParkingSpot(this, _other);
        }
    }
    #endregion
}
