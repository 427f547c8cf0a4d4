using UnityEngine;
using Unity.Netcode;

/// <summary>
/// Keeps the camera on the ship in x and y; z is left as set so the camera stays at its depth.
/// </summary>
public class CameraPlayerFollower : MonoBehaviour
{
    [SerializeField] public Transform playerTransform;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // set camera position same x and y of ship
        transform.position = new Vector3(playerTransform.position.x, playerTransform.position.y, transform.position.z);
    }
}
