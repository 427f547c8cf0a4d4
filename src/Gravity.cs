using UnityEngine;

/// <summary>
/// Pulls ships inside this trigger towards its centre with a fixed force each physics step.
/// </summary>
public class Gravity : MonoBehaviour
{
    // Start is called before the first frame update
    
    public float gravity = 10f;
    public float speed = 10f;
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
    
    // on tigger object move towards the center of the planet add force
    void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Ship"))
        {
            Vector3 direction = transform.position - other.transform.position;
            // The force does not fall off with distance; gravity alone sets its size. Ships need a
            // Rigidbody2D.
            other.GetComponent<Rigidbody2D>().AddForce(direction.normalized * gravity);
        }
    }
}
