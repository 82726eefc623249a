using UnityEngine;

/// <summary>
/// On "Arrow": turns around y toward the parking spot whose turn it is.
/// </summary>
public class DirectionalArrow : MonoBehaviour
{
    #region variables
    public Transform Target;
    #endregion
    #region Core Methods {virtual/override optional - not used or only partly used in every class}
    private void Update()
    {
        if (Target != null)
        {
            Vector3 direction = Target.position - transform.position;
            transform.eulerAngles = new Vector3(0f, Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg, 0f);
        }
    }
    #endregion
}
