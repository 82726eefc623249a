using UnityEngine;


/// <summary>
/// Holds the current, previous and queued game states. It changes nothing else and persists
/// nothing.
/// </summary>
public class GameManager : Singleton<GameManager>
{
    #region variables
    private GameState previousGameState;
    private GameState currentGameState;
    /// <summary>
    /// Starts at LOADING, so a first SwitchToNextGameState without SetNextGameState enters LOADING.
    /// </summary>
    private GameState nextGameState = GameState.LOADING;
    #endregion
    #region Setters and Getters
    public GameState PreviousGameState { get { return previousGameState; } }
    public GameState CurrentGameState  { get { return currentGameState; } }
    public GameState NextGameState    { get { return nextGameState; } }
    #endregion
    #region Core Methods {virtual/override optional - not used or only partly used in every class}
    protected override void Awake () // Always/optionally override this method
    {   // ALWAYS/OPTIONALLY USE/ADD THIS WHEN OVERRIDING
        base.Awake();
    }
    
    public void Initialize ()
    {
        
        
    }
    #endregion
    #region public methods
    /// <summary>
    /// Switches to and sets the selected game state
    /// </summary>
    /// <param name="_selectedState">Selected State.</param>
    public void SwitchToSelectedGameState(GameState _selectedState)
    {
        // The outgoing state is recorded before it is overwritten, so callers can return to it
        // through PreviousGameState.
        previousGameState = currentGameState;
        currentGameState = _selectedState;
    }
    
    /// <summary>
    /// Sets the next game state but doesnt switch over.
    /// </summary>
    /// <param name="_nextInQueu">Next in queu.</param>
    public void SetNextGameState (GameState _nextInQueu)
    {
        nextGameState = _nextInQueu;
    }
    
    /// <summary>
    /// Switchs to and sets the next game state using the "private nextGameState".
    /// </summary>
    /// <param name="_nextInQueu">Next queued state (optional - else nextGameState).</param>
    public void SwitchToNextGameState (GameState _nextInQueu=new GameState ()){
        // The parameter is ignored and nextGameState is always used. nextGameState is not cleared,
        // so repeated calls switch to the same state again.
        previousGameState = currentGameState;
        currentGameState = nextGameState;
    }
    #endregion
    #region Coroutines
    
    #endregion
    #region private methods
    
    #endregion
    // Enum GameManagers
    #region Enum
    public enum GameState {
        INITIALIZING,
        LOADING,
        MENU,
        MENU_SETTINGS,
        LEVEL_SELECT,
        CUSTOMIZE,
        SHOP,
        INGAME,
        INGAME_SHOWING_COUNTDOWN,
        INGAME_PAUSE,
        INGAME_LEVEL_COMPLETE,
        INGAME_LEVEL_FAILED,
        INGAME_GAME_COMPLETE,
    }
    #endregion
}
