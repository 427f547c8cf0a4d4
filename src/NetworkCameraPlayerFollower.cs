/*
 * Keeps the camera over the local player's object once it exists, copying its x and y each frame
 * while leaving the camera's z depth alone.
 */
using UnityEngine;
using Unity.Netcode;

public class NetworkCameraPlayerFollower : MonoBehaviour
{
    private Transform playerTransform;


    void Update()
    {
        // The search repeats every frame until a player is found; a destroyed player compares
        // equal to null in Unity, so the search then starts again.
        if (playerTransform == null)
        {
            // Locate the local player if not already found
            GameObject localPlayer = FindLocalPlayer();
            if (localPlayer != null)
            {
                playerTransform = localPlayer.transform;
                Debug.Log("Local player found and camera assigned!");
            }
            else
            {
                // Exit if the player is not yet available
                return;
            }
        }

        if (playerTransform != null)
        {
            transform.position = new Vector3(
                playerTransform.position.x,
                playerTransform.position.y,
                transform.position.z
            );
        }
    }
    
    GameObject FindLocalPlayer()
    {
        // Scans every NetworkObject in the scene and returns the first one owned as the local
        // player.
        foreach (var netObj in FindObjectsOfType<NetworkObject>())
        {
            if (netObj.IsLocalPlayer)
            {
                return netObj.gameObject;
            }
        }
        return null;
    }
}
