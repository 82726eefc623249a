using UnityEngine;

/// <summary>
/// Small helpers for finding and switching objects and for comparing positions and rotations.
/// </summary>
public static class UtilityFunctions
{
    #region public methods
    /// <summary>
    /// Sets the object active or inactive; a missing object is skipped.
    /// </summary>
    public static void ChangeActiveState(GameObject _gameObject, bool _state)
    {
        if (_gameObject != null)
        {
            _gameObject.SetActive(_state);
        }
    }

    /// <summary>
    /// The object's component of this type, added when it has none.
    /// </summary>
    public static T ForceComponent<T>(GameObject _gameObject) where T : Component
    {
        T component = _gameObject.GetComponent<T>();
        if (component == null)
        {
            component = _gameObject.AddComponent<T>();
        }
        return component;
    }

    /// <summary>
    /// The active object with this name, made when there is none.
    /// </summary>
    public static GameObject ForceGameObject(string _name)
    {
        GameObject found = GameObject.Find(_name);
        if (found == null)
        {
            found = new GameObject(_name);
        }
        return found;
    }

    /// <summary>
    /// The object's component of this type; logs an error and gives null when it has none.
    /// </summary>
    public static T GetSafeComponent<T>(GameObject _gameObject) where T : Component
    {
        T component = _gameObject.GetComponent<T>();
        if (component == null)
        {
            Debug.LogError("The object " + _gameObject.name + " has no " + typeof(T).Name + ".");
        }
        return component;
    }

    /// <summary>
    /// The active object with this name; logs an error and gives null when there is none.
    /// </summary>
    public static GameObject SecureGameObjectFind(string _name)
    {
        GameObject found = GameObject.Find(_name);
        if (found == null)
        {
            Debug.LogError("No object named " + _name + " was found.");
        }
        return found;
    }

    /// <summary>
    /// The child with this name; logs an error and gives null when there is none.
    /// </summary>
    public static Transform SecureTransformFind(string _name, Transform _parent)
    {
        Transform found = _parent.Find(_name);
        if (found == null)
        {
            Debug.LogError(_parent.name + " has no child named " + _name + ".");
        }
        return found;
    }

    /// <summary>
    /// Whether the first _axes axes (1 = x, 2 = x and y, 3 = x, y and z) differ by at most the
    /// tolerance.
    /// </summary>
    public static bool RoughlyEqual(Vector3 _a, Vector3 _b, float _tolerance, int _axes)
    {
        return (_axes < 1 || Mathf.Abs(_a.x - _b.x) <= _tolerance)
            && (_axes < 2 || Mathf.Abs(_a.y - _b.y) <= _tolerance)
            && (_axes < 3 || Mathf.Abs(_a.z - _b.z) <= _tolerance);
    }

    /// <summary>
    /// Whether the checked Euler angles differ by at most the given degrees; angles wrap at 360, so
    /// 359 and 1 are 2 degrees apart.
    /// </summary>
    public static bool RoughlyEqualRotations(Vector3 _a, Vector3 _b, float _degrees, bool _checkX, bool _checkY, bool _checkZ)
    {
        return (!_checkX || Mathf.Abs(Mathf.DeltaAngle(_a.x, _b.x)) <= _degrees)
            && (!_checkY || Mathf.Abs(Mathf.DeltaAngle(_a.y, _b.y)) <= _degrees)
            && (!_checkZ || Mathf.Abs(Mathf.DeltaAngle(_a.z, _b.z)) <= _degrees);
    }
    #endregion
}
