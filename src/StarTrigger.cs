using UnityEngine;

/// <summary>
/// On a star: reports the car entering it to the level manager.
/// </summary>
public class StarTrigger : MonoBehaviour
{
    #region variables
    public BaseParkingLevelManager theLevelManager;
    #endregion
    #region Core Methods {virtual/override optional - not used or only partly used in every class}
    private void OnTriggerEnter(Collider _other)
    {
        if (theLevelManager != null)
        {
            theLevelManager.StarCollected(gameObject, _other);
        }
    }
    #endregion
}
