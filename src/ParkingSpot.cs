using UnityEngine;
using System;

/// <summary>
/// One spot of a level, what happens there with its interactive objects (a trailer), and the
/// points it gives.
/// </summary>
[Serializable]
public class ParkingSpot
{
    #region variables
    public GameObject TheParkingSpot;
    public behaviourObject BehaviourInteractiveObject;
    public GameObject[] InteractiveObjects;
    public int Points = 500;
    #endregion
    #region Enum
    public enum behaviourObject
    {
        None,
        Hook_On_Trailer,
        Hook_Off_Trailer
    }
    #endregion
}
