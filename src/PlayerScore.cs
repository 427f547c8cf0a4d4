/*
 * One score row: SetPlayer shows a player's id and color, and on every GameStateNB state change
 * the row looks up the score for the id shown in its name text and redraws it.
 */
using Unity.Netcode;
using UnityEngine;
using UnityEngine.UI;

public class PlayerScore : MonoBehaviour
{
    // Start is called before the first frame update
    public Text playerNameText;
    public Text playerScoreText;
    
    private GameStateNB _gameState;
    
    void Start()
    {
        _gameState = GameObject.FindGameObjectWithTag("GameState").GetComponent<GameStateNB>();
        _gameState.OnStateChanged += UpdatePlayerScore;
    }
    
    /// <summary>
    /// Unsubscribes so the game state doesn't keep calling into a destroyed row.
    /// </summary>
    void OnDestroy()
    {
        if (_gameState != null)
        {
            _gameState.OnStateChanged -= UpdatePlayerScore;
        }
    }
    
    void Update()
    {
    }
    
    public void SetPlayer(PlayerInfo player)
    {
        playerNameText.text = player.playerId;
        playerNameText.color = player.playerColor;
    }
    
    public void SetPlayerScore(int playerScore)
    {
        playerScoreText.text = playerScore.ToString();
    }
    
    public string GetPlayerName()
    {
        return playerNameText.text;
    }

    private void UpdatePlayerScore()
    {
        // The displayed name doubles as the player id, so it must match GameStateNB's key exactly.
        string player = GetPlayerName();
        int playerScore = _gameState.GetPlayerScore(player);
        SetPlayerScore(playerScore);
    }
}
