/*
 * Drives one player's ship. Input callbacks store steering, thrust and brake values, and each
 * frame turns them into torque and forces on the Rigidbody2D with a soft speed cap. On Start the
 * ship routes UI input through its own event system and registers its PlayerInfo with GameStateNB.
 * Fire spawns a ShipProjectile one unit ahead carrying the owner's info. ResetShip, called by
 * projectiles when health runs out, returns the ship to the origin at full health.
 */
using Unity.Netcode;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Interactions;
using UnityEngine.Serialization;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem.UI;

public class Ship : MonoBehaviour
{
    // Start is called before the first frame update

    private Rigidbody2D _rigidbody2D;
    
    // max speed
    [SerializeField] private float speed = 10f;
    
    [SerializeField] private float rotationSpeed = 10f;
    
    [SerializeField] private float maxVelocity = 10f;
    [SerializeField] private float maxAngularVelocity = 10f;
    
    [SerializeField] private ShipProjectile projectilePrefab;
    [SerializeField] private float projectileSpeed = 10f;


    /// <summary>
    /// These hold the last values read from the input callbacks until the next callback, so a held
    /// input keeps applying force every frame.
    /// </summary>
    private float currentAcceleration = 0f;

    private float currentSteering = 0f;

    private float currentBraking = 0f;


    [SerializeField]
    private PlayerInfo _playerInfo;

    void Start()
    {
        _rigidbody2D = GetComponent<Rigidbody2D>();
        
        // Start needs a MultiplayerEventSystem on the same object; making it current sends UI
        // events through this ship's system.
        var eventSystem = GetComponent<MultiplayerEventSystem>();
        eventSystem.enabled = true;
        EventSystem.current = eventSystem;
        
        // Stores the serialized value again, so the player info comes from the Inspector.
        SetPlayerInfo(_playerInfo);
        
        // Registration throws if another ship already uses the same playerId, since the player map
        // rejects duplicate keys.
        GameStateNB.GetInstance().AddPlayerServerRpc(_playerInfo);
    }

    public void ResetShip()
    {
        _rigidbody2D.linearVelocity = Vector2.zero;
        _rigidbody2D.angularVelocity = 0f;
        // With position and rotation at zero, a reset ship respawns at the world origin facing up.
        _rigidbody2D.position = Vector2.zero;
        _rigidbody2D.rotation = 0f;

        // reset health
        Health shipHealth = transform.GetComponent<Health>();
        Debug.Log("shipHealth.GetHealth() before reset: " + shipHealth.GetHealth());
        shipHealth.ResetHealth();
        Debug.Log("shipHealth.GetHealth() after reset: " + shipHealth.GetHealth());
        
        EnsureShipVisibilityClientRpc();
        
    }   
    
    private void EnsureShipVisibilityClientRpc()
    {
        Renderer shipRenderer = GetComponent<Renderer>();
        if (shipRenderer != null)
        {
            shipRenderer.enabled = true; // Main visibility toggle
        }
        
        gameObject.SetActive(true);    // Ensure GameObject is active
        
        
    }
    
    public PlayerInfo GetPlayerInfo()
    {
        return _playerInfo;
    }
    
    public void SetPlayerInfo(PlayerInfo playerInfo)
    {
        _playerInfo = playerInfo;
    }
    
    // Update is called once per frame
    void Update()
    {
        // Forces are scaled by frame time, so each frame's push is input × speed × deltaTime, e.g.
        // 1 × 10 × 0.016 ≈ 0.16.
        _rigidbody2D.AddTorque(currentSteering * rotationSpeed * Time.deltaTime);
        _rigidbody2D.AddForce(transform.up * (currentAcceleration * speed * Time.deltaTime));
        // Braking pushes against the current velocity, in proportion to it.
        _rigidbody2D.AddForce(-_rigidbody2D.linearVelocity * (currentBraking * speed * Time.deltaTime));
        
        // limit max speed
        if (_rigidbody2D.linearVelocity.magnitude > maxVelocity)
        {
            // This is not a hard clamp: each frame above the limit keeps 99% of the speed, e.g. 12
            // becomes 11.88, so steady thrust can hold the ship above maxVelocity.
            _rigidbody2D.linearVelocity *= 0.99f;
        }
        
        if (Mathf.Abs(_rigidbody2D.angularVelocity) > maxAngularVelocity)
        {
            _rigidbody2D.angularVelocity *= 0.99f;
        }
    }
    
    public void Steer(InputAction.CallbackContext value)
    {
        // The value feeds torque directly; its sign sets the turn direction.
        currentSteering = value.ReadValue<float>();
    }

    public void Accelerate(InputAction.CallbackContext value)
    {
        currentAcceleration = value.ReadValue<float>();

    }
    
    public void Brake(InputAction.CallbackContext value)
    {
        currentBraking = value.ReadValue<float>();
    }
    
    public void Fire()
    {
        Vector2 direction = transform.up; // The ship's forward direction
        
        Quaternion rotation = transform.rotation; // Rotation of the ship is also passed down
        
      
            FireProjectileServerRpc(direction, rotation);
        
    }

    private void FireProjectileServerRpc(Vector2 fireDirection, Quaternion fireRotation, ServerRpcParams rpcParams = default)
    {
        // transform.up has length 1, so the projectile starts one unit ahead of the ship's center
        // along its nose.
        Vector2 fireStart = transform.position + (Vector3)fireDirection;
        ShipProjectile projectile = Instantiate(projectilePrefab, fireStart, fireRotation).GetComponent<ShipProjectile>();
        // add force to projectile
        if (projectile != null)
        {
            // Passing the owner's info lets the projectile skip damage to its own side.
            projectile.InitializeProjectile(fireDirection, _playerInfo);
        }
    }
}
