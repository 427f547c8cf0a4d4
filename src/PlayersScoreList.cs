/*
 * Builds the score table as children of this transform and shows status text. It listens to
 * GameStateNB: each added player gets a row with score 0, a game start shows a notice that clears
 * after two seconds, and the finish shows the winner and removes every row.
 */
using Unity.Netcode;

using UnityEngine;
using UnityEngine.UI;

public class PlayersScoreList : MonoBehaviour
{
    [SerializeField]
    private PlayerScore PlayerScorePrefab;
    
    [SerializeField]
    private Text FinalScoreText;
    
    private GameStateNB _gameState;

    void Awake()
    {
        
    }
    
    // Start is called before the first frame update
    void Start()
    {
        _gameState = GameObject.FindGameObjectWithTag("GameState").GetComponent<GameStateNB>();
        // Rows are created only for players added after this subscription is made in Start.
        _gameState.OnPlayerAdded += (PlayerInfo playerInfo) =>
        {
            CreatePlayerScoreClientRpc(playerInfo, 0);
        };
        
        _gameState.OnGameStarted += OnGameStartedCallback;
        _gameState.OnGameFinished += OnGameFinishedCallback;
        
        FinalScoreText.text = "READY TO START";
    }

    // Update is called once per frame
    void Update()
    {
    }
    
    void ClearPlayers()
    {
        // Every child of this transform is treated as a score row and removed.
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }
    }

    public void CreatePlayerScoreClientRpc(PlayerInfo player, int playerScore = 0)
    {
        PlayerScore scoreRow = Instantiate(PlayerScorePrefab, transform);
        scoreRow.SetPlayer(player);
        scoreRow.SetPlayerScore(playerScore);
    }

    private void OnGameStartedCallback()
    {
        FinalScoreText.text = "GAME STARTED";
        // clear text after 2 seconds
        Invoke("ClearFinalScoreText", 2f);
    }
    
    private void ClearFinalScoreText()
    {
        FinalScoreText.text = "";
    }
    
    private void OnGameFinishedCallback()
    {
        PlayerInfo winner = _gameState.GetWinner();
        // GetWinner runs before the rows are cleared; with no players the id is null and the text
        // reads just "WINNER: ".
        FinalScoreText.text = "WINNER: " + winner.playerId;
        ClearPlayers();
    }
    
}
