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
        Rigidbody body = _other.attachedRigidbody;
        if (theLevelManager != null && body != null && body.GetComponent<CarUserControl>() != null)
        {
            theLevelManager.StarCollected(gameObject);
        }
    }
    #endregion
}
