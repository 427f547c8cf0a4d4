/*
 * Keeps one shared match record: a static instance, a countdown clock, the registered players
 * keyed by id, and the planet ids each player owns. StartGame schedules FinishGame after the given
 * duration and starts the clock. Ships, planets and UI feed and read the records through the
 * add/remove methods and queries, and they listen on four events to refresh. A player's score is
 * the number of planets listed for them, and GetWinner compares those counts when the match ends.
 */
using Unity.Netcode;
using UnityEngine;
using System.Collections.Generic;

public class GameStateNB : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; later copies destroy their own GameObject, and
    /// GetInstance returns this one.
    /// </summary>
    private static GameStateNB _instance;
    private bool _gameStarted = false;
    private float _gameTime = 0f;
    
    
    public event OnPlayerAdded OnPlayerAdded;
    public event OnStateChanged OnStateChanged;
    public event OnGameFinished OnGameFinished;
    public event OnGameStarted OnGameStarted;

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            // Unity defers Destroy to the end of the frame, so this duplicate still runs the rest
            // of Awake.
            Destroy(gameObject);
        }
        
        _players = new Dictionary<string,PlayerInfo>();
        _playerPlanets = new Dictionary<string,List<string>>();
                
    }
    
    public static GameStateNB GetInstance()
    {
        return _instance;
    }
    
    public bool IsGameStarted()
    {
        return _gameStarted;
    }
    
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // decrease game time
        if (_gameStarted)
        {
            // Counts down from the duration set in StartGame, so GetTime reports the seconds left,
            // e.g. 300 at the start, 240 a minute later.
            _gameTime -= Time.deltaTime;
        }
    }

    public void StartGame(float duration = 300f)
    {
        Debug.Log("Game started");
        // call FinishGame after the given duration
        Invoke("FinishGame", duration);
        
        // The clock starts from the same duration as the scheduled FinishGame call, 300 seconds by
        // default.
        _gameTime = duration;
        _gameStarted = true;
        OnGameStarted?.Invoke();
    }
    
    
    

    public void FinishGame()
    {
        Debug.Log("Game finished");
        // The flag is cleared before OnStateChanged so listeners see the game as stopped; ships
        // are then destroyed before OnGameFinished fires.
        _gameStarted = false;
        OnStateChanged?.Invoke();
        
        // destroy all the ships 
        GameObject[] ships = GameObject.FindGameObjectsWithTag("Ship");
        foreach (GameObject ship in ships)
        {
            Destroy(ship);
        }

        OnGameFinished?.Invoke();
    }
    
    public float GetTime()
    {
        return _gameTime;
    }


    // add player
    public void AddPlayerServerRpc(PlayerInfo playerInfo, ServerRpcParams serverRpcParams = default)
    {
        Debug.Log("Player added: " + playerInfo.playerId);
        // Dictionary.Add throws on a repeated id, so each player id can be registered only once.
        _players.Add(playerInfo.playerId, playerInfo);
        OnPlayerAdded?.Invoke(playerInfo);
    }
    
    // remove player
    public void RemovePlayerServerRpc(string playerId, ServerRpcParams serverRpcParams = default)
    {
        Debug.Log("Player removed: " + playerId);
        // Only the player entry goes; any planets listed for that id stay in the planet map.
        _players.Remove(playerId);
    }
    
    // get players
    public List<PlayerInfo> GetPlayers()
    {
        // Returns a new list, so callers can't change the player map through it.
        return new List<PlayerInfo>(_players.Values);
    }
    
    
    // players
    private Dictionary<string, PlayerInfo> _players = new Dictionary<string, PlayerInfo>();
    
    // player planets
    private Dictionary<string, List<string>> _playerPlanets = new Dictionary<string, List<string>>();
    
    // add planet to player
    [ServerRpc]
    public void AddPlanetToPlayerServerRpc(string playerId, string planetId, ServerRpcParams serverRpcParams = default)
    {
        Debug.Log("Planet added to player: " + playerId);
        // Planets are recorded only for registered players; unknown ids are logged and ignored,
        // and no event fires.
        if (!_players.ContainsKey(playerId))
        {
            Debug.LogError("Player does not exist: " + playerId);
            return;
        }
        
        if (!_playerPlanets.ContainsKey(playerId))
        {
            // A player's planet list is created on their first capture.
            _playerPlanets.Add(playerId, new List<string>());
        }
        // Duplicates aren't checked, so the same planet id added twice counts twice in the score.
        _playerPlanets[playerId].Add(planetId);
        OnStateChanged?.Invoke();
    }
    
    // remove planet from player
    [ServerRpc]
    public void RemovePlanetFromPlayerServerRpc(string playerId, string planetId, ServerRpcParams serverRpcParams = default)
    {
        Debug.Log("Planet removed from player: " + playerId);
        if (!_players.ContainsKey(playerId))
        {
            Debug.LogWarning("Player does not exist: " + playerId);
            return;
        }
        
        if (_playerPlanets.ContainsKey(playerId))
        {
            // Removing a planet the player doesn't hold changes nothing, but OnStateChanged still
            // fires.
            _playerPlanets[playerId].Remove(planetId);
        }
        OnStateChanged?.Invoke();
    }
    
    // get player planets
    public List<string> GetPlayerPlanets(string playerId)
    {
        if (_playerPlanets.ContainsKey(playerId))
        {
            // The stored list itself is returned, not a copy; null means the player has never
            // captured a planet.
            return _playerPlanets[playerId];
        }
        return null;
    }
    
    // get player score
    public int GetPlayerScore(string playerId)
    {
        if (_playerPlanets.ContainsKey(playerId))
        {
            // The score is the current planet count, e.g. three captures and one loss give 2.
            return _playerPlanets[playerId].Count;
        }
        return 0;
    }
    
    // get winner player info
    public PlayerInfo GetWinner()
    {
        PlayerInfo winner = new PlayerInfo();
        // Starting at zero and comparing with >= means that ties go to the player enumerated last
        // and that a player with no planets can still win; with no players, the default PlayerInfo
        // with a null id is returned.
        int maxScore = 0;
        foreach (PlayerInfo player in _players.Values)
        {
            int score = GetPlayerScore(player.playerId);
            if (score >= maxScore)
            {
                maxScore = score;
                winner = player;
            }
        }
        return winner;
    }
}
