using UnityEngine;

/// <summary>
/// Parking with a truck: a Hook_On_Trailer spot hooks its trailer to the car's "Joint", a
/// Hook_Off_Trailer spot leaves it there.
/// </summary>
public class TruckParking : BaseParkingLevelManager
{
    #region private methods
    protected override void SpotReached(ParkingSpot _spot, Rigidbody _car)
    {
        if (_spot.InteractiveObjects == null || _spot.InteractiveObjects.Length == 0)
        {
            return;
        }
        Transform trailer = _spot.InteractiveObjects[0].transform;
        switch (_spot.BehaviourInteractiveObject)
        {
            case ParkingSpot.behaviourObject.Hook_On_Trailer:
                Transform joint = UtilityFunctions.SecureTransformFind("Joint", _car.transform);
                if (joint != null)
                {
                    trailer.parent = joint;
                    trailer.localPosition = Vector3.zero;
                    trailer.localRotation = Quaternion.identity;
                }
                break;
            case ParkingSpot.behaviourObject.Hook_Off_Trailer:
                trailer.parent = null;
                break;
        }
    }
    #endregion
}
