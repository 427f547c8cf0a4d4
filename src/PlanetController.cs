/*
 * Holds a planet's owner, color and size. Ownership changes only once the planet's Health is at or
 * below zero. SetPlanetOwner then refills health, recolors the planet in the owner's color and
 * records it for that player in GameStateNB. ResetPlanetOwner removes that record and turns the
 * planet gray with an empty owner id.
 */
using Unity.Netcode;
using UnityEngine;

public class PlanetController : MonoBehaviour
{
    public Color defaultColor = Color.gray;
    public float planetScale = 1.0f;
    
    public string planetID = "";

    /// <summary>
    /// Owner id used before any capture or reset.
    /// </summary>
    private PlayerInfo _playerInfo = new PlayerInfo() { playerId = "na" };
    
    private Color _planetColor;
    
    private float _planetSize = 1f;
    
    [SerializeField] private SpriteRenderer _spriteRenderer;
    
    CircleCollider2D _circleCollider2D;
    
    // Start is called before the first frame update
    void Start()
    {
        InitPlanet();
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnEnable()
    {
        // OnEnable runs before Start, so the default color is applied on every enable as well as
        // at start.
        InitPlanet();
    }

    public void InitPlanet()
    {
        _planetColor = defaultColor;
        
        if (_spriteRenderer != null)
        {
            _spriteRenderer.color = _planetColor;
        }
    }
    
    public Color GetPlanetColor()
    {
        return _planetColor;
    }

    public void SetPlanetColor(Color color)
    {
        _spriteRenderer.color = color;
        _planetColor = color;
    }
    
    public bool SetPlanetOwner(PlayerInfo playerInfo)
    {
        // get health
        Health planetHealth = GetComponent<Health>();
        
        // A planet with health left can't change hands; the caller gets false and nothing is
        // changed.
        if (planetHealth.GetHealth() > 0)
        {
            return false;
        }
        else
        {
            // Health is refilled so the new owner's planet must be worn down again before it can
            // be taken.
            planetHealth.ResetHealth();
        }
        
        _playerInfo = playerInfo;
        SetPlanetColor(playerInfo.playerColor);
        
        GameStateNB gameState = GameObject.FindGameObjectWithTag("GameState").GetComponent<GameStateNB>();
        gameState.AddPlanetToPlayerServerRpc(playerInfo.playerId, planetID);
        
        return true;
    }
    
    public void ResetPlanetOwner()
    {
        GameStateNB gameState = GameObject.FindGameObjectWithTag("GameState").GetComponent<GameStateNB>();
        // The old owner's id is read before _playerInfo is overwritten, since GameStateNB needs it
        // to drop the planet from that player's list.
        gameState.RemovePlanetFromPlayerServerRpc(_playerInfo.playerId, planetID);
        
        _playerInfo = new PlayerInfo() { playerId = "", playerColor = new Color(0.3f, 0.3f, 0.3f, 1.0f) };
        
        SetPlanetColor(_playerInfo.playerColor);
    }
    
    public PlayerInfo GetPlanetOwner()
    {
        return _playerInfo;
    }
    
    public void SetPlanetSize(float size)
    {
        // Size is clamped into (0, 1]: e.g. 1.5 becomes 1 and -2 becomes 0.01; the final scale is
        // size times planetScale, e.g. 0.5 × 2 = 1.
        if (size > 1.0f)
        {
            size = 1f;
        }
        
        if (size <= 0f)
        {
            size = 0.01f;
        }
        
        _planetSize = size;
        
        // scale local
        transform.localScale = new Vector3(_planetSize * planetScale, _planetSize * planetScale, 1.0f);
    }
}
