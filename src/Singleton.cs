using UnityEngine;

/// <summary>
/// One kept instance of a manager. The instance made in the boot scene registers itself in Awake
/// and keeps its object across scene loads, so its scene-set fields stay with it.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    #region variables
    private static T instance;
    #endregion
    #region Setters and Getters
    /// <summary>
    /// The registered instance; when none is registered, the one in the scene, else a new one.
    /// </summary>
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return instance;
        }
    }
    #endregion
    #region Core Methods {virtual/override optional - not used or only partly used in every class}
    protected virtual void Awake()
    {
        if (instance == null || instance == this)
        {
            instance = this as T;
            DontDestroyOnLoad(gameObject);
        }
    }
    #endregion
}
