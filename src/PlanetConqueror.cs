/*
 * Lets a ship take a planet. The ship must keep its nose within 10 degrees of the planet while
 * touching the planet's trigger for a total of 5 seconds. Ownership then passes to the ship's
 * player through PlanetController.
 */
using UnityEngine;

public class PlanetConqueror : MonoBehaviour
{
 
    private bool ConqueringEngaged = false;
    private PlanetController ConqueringPlanet = null;
    
    /// <summary>
    /// Both timers restart at 5 seconds after a capture attempt, or after 5 seconds spent not
    /// aiming.
    /// </summary>
    private float ConqueringTime = 5f;
    private float ConqueringCooldown = 5f;
    
    [SerializeField] Ship Player;
    
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (!ConqueringEngaged)
        {
            // The cooldown drains only while not aimed, so 5 seconds off target wipes partial
            // progress: e.g. 3 s aimed, then 5 s away, resets ConqueringTime to 5.
            ConqueringCooldown -= Time.deltaTime;
        }
        
        if (ConqueringCooldown <= 0)
        {
            ConqueringTime = 5f;
            ConqueringCooldown = 5f;
            Debug.Log("Conquering Cooldown time is over");
        }
    }
    
    void ConquerPlanet()
    {
        Debug.Log("Planet conquered");
        // SetPlanetOwner refuses while the planet still has health, yet the timers below reset
        // either way.
        ConqueringPlanet.SetPlanetOwner(Player.GetPlayerInfo());
        ConqueringPlanet = null;
        
        ConqueringTime = 5f;
        ConqueringCooldown = 5f;
        
    }
    private void OnTriggerStay2D(Collider2D other) {
        
        PlanetController planet = other.gameObject.GetComponent<PlanetController>();
        
        // skip owned planets 
        if (planet != null && planet.GetPlanetOwner().playerId == Player.GetPlayerInfo().playerId)
        {
            return;
        }
        
        // calculate angle between ship up vector and planet position
        float angle = Vector2.Angle(other.transform.position - transform.position, transform.up);
        
        if (angle < 10f)
        {
            ConqueringEngaged = true;
        }
        else
        {
           ConqueringEngaged = false;
        }

        if (ConqueringEngaged)
        {
            // The first planet aimed at is locked in; aiming at a different planet doesn't drain
            // the timer until a capture clears ConqueringPlanet.
            if (ConqueringPlanet == null || ConqueringPlanet == planet)
            {
                ConqueringPlanet = planet;
                ConqueringTime -= Time.deltaTime;
            }
        }

        if (ConqueringTime <= 0)
        {
            if (ConqueringPlanet != null)
                ConquerPlanet();
        }

    }
}
