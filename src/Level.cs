using UnityEngine;
using System;

/// <summary>
/// One generated level: its parking spots in the order they are driven to, and its stars.
/// </summary>
[Serializable]
public class Level
{
    #region variables
    public ParkingSpot[] TheParkingSpots;
    public GameObject[] Stars;
    #endregion
    #region public methods
    /// <summary>
    /// The object of parking spot _index, or null when the level has no such spot.
    /// </summary>
    public GameObject GetParkingSpotGameObject(int _index)
    {
        if (TheParkingSpots == null || _index < 0 || _index >= TheParkingSpots.Length || TheParkingSpots[_index] == null)
        {
            return null;
        }
        return TheParkingSpots[_index].TheParkingSpot;
    }
    #endregion
}
