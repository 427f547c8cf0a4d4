/*
 * Mouse-driven test helpers: one casts a ray from the cursor onto the Planet layer to find a
 * PlanetController, and the other tries to give that planet to a player.
 */
using UnityEngine;

public class TestPlanet : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
    }
    
    private PlanetController IsPlanetControllerHit()
    {
        RaycastHit2D hit = Physics2D.GetRayIntersection(Camera.main.ScreenPointToRay(Input.mousePosition), Mathf.Infinity, LayerMask.GetMask("Planet"));
        if (hit.collider == null)
        {
            return null;
        }

        Debug.Log(hit.transform.name);
        
        // A collider hit that has no PlanetController also yields null.
        if (hit.transform.GetComponent<PlanetController>() != null)
        {
            return hit.transform.GetComponent<PlanetController>();
        }
        
        return null;
    }
    
    private void HitPlanet(PlanetController planetController, PlayerInfo playerInfo)
    {
        planetController.SetPlanetOwner(playerInfo);
    }
    
}
