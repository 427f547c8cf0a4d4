/*
 * A shot that flies straight for five seconds and then removes itself. On hitting a planet or ship
 * owned by another player it deals 5 damage through Health. At zero health, a planet loses its
 * owner and a ship is reset. Hits on its own side deal no damage but still use up the shot.
 */
using Unity.Netcode;
using UnityEngine;

public class ShipProjectile : MonoBehaviour
{
    // Start is called before the first frame update
    private Vector2 direction;

    private float _timer = 5f;
    private float speed = 10f;
    
    private PlayerInfo _playerInfo;
    
    void Start()
    {
        // Lifetime restarts here, giving five seconds from the first frame.
        _timer = 5f;
    }

    // Update is called once per frame
    void Update()
    {
        // direction stays zero until InitializeProjectile runs, so before then this step does not
        // move the shot.
        transform.position += (Vector3)direction * speed * Time.deltaTime;
        
        _timer -= Time.deltaTime;
        if (_timer <= 0)
        {
            DestroyProjectile();
        }
    }
    
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Check for collision with planets or ships
        if (collision.gameObject.CompareTag("Planet") || collision.gameObject.CompareTag("Ship"))
        {
            PlanetController planetController = collision.gameObject.GetComponent<PlanetController>();
            Ship ship = collision.gameObject.GetComponent<Ship>();
            
            if (planetController != null)
            {
                Debug.Log("Projectile hit a planet + " + planetController.planetID);
                // Owner ids decide friend or foe; a planet whose owner id differs from the
                // shooter's, including an unowned one, takes damage.
                if (planetController.GetPlanetOwner().playerId != _playerInfo.playerId)
                {
                    
                    Debug.Log("Projectile being damaged");
                    // get health 
                    Health health = planetController.GetComponent<Health>();
                    health.Damage(5f);
                    // reset planet owner if health is 0
                    if (health.GetHealth() <= 0)
                    {
                        // Health isn't refilled here; SetPlanetOwner accepts a new owner only
                        // while health is at or below zero, so this hit opens the planet to
                        // capture.
                        planetController.ResetPlanetOwner();
                        Debug.Log("Planet owner reset");
                    }
                }
                
                // The shot is destroyed on any planet hit, damaging or not.
                DestroyProjectile();
            }
            else if (ship)
            {
                Debug.Log("Projectile hit a ship + " + ship.name);
                if (ship.GetPlayerInfo().playerId != _playerInfo.playerId)
                {
                    // get health
                    Health health = ship.GetComponent<Health>();
                    health.Damage(5f);
                    // reset ship if health is 0
                    if (health.GetHealth() <= 0)
                    {
                        ship.ResetShip();
                        Debug.Log("Ship reset");
                    }
                }
                
                // The shot is destroyed on any ship hit, including the shooter's own side.
                DestroyProjectile();
            }
        }
    }
    
    private void DestroyProjectile()
    {
        Destroy(gameObject);
    }

    public void InitializeProjectile(Vector2 fireDirection, PlayerInfo playerInfo)
    {
        direction = fireDirection;
        _playerInfo = playerInfo;
        // The body's velocity is direction × speed, e.g. 10 units per second along the ship's
        // nose.
        GetComponent<Rigidbody2D>().linearVelocity = fireDirection * speed;
    }
    
}
