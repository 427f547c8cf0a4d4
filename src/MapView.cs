using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Unity.Netcode;

/// <summary>
/// Draws ship and planet icons on a UI panel, scaling world positions by mapSize into the panel's
/// rect.
/// </summary>
public class MapView : MonoBehaviour
{
    [SerializeField] private RectTransform mapPanel;

    [SerializeField] private RectTransform shipIconPrefab;

    [SerializeField] private RectTransform planetIconPrefab;

    [SerializeField] private Vector2 mapSize = new Vector2(100, 100);

    private GameObject[] ships;
    private GameObject[] planets;

    private Coroutine _updateCoroutine;
    
    // Start is called before the first frame update
    void Start()
    {
        // Needs an object tagged "GameState" with a GameStateNB, or this throws before any handler
        // is attached.
        GameStateNB gameState = GameObject.FindGameObjectWithTag("GameState").GetComponent<GameStateNB>();
        // get ships from tag "Ship" and planets from tag "Planet"
        gameState.OnGameStarted += () =>
        {
           ships = GameObject.FindGameObjectsWithTag("Ship");
           planets = GameObject.FindGameObjectsWithTag("Planet");
           
           // update map coroutine
           _updateCoroutine = StartCoroutine(UpdateMapCoroutine());
        };
        
        gameState.OnGameFinished += () =>
        {
            // Stops only the coroutine; Update keeps redrawing ship icons every frame regardless.
            StopCoroutine(_updateCoroutine);
        };
        
        // Planet icons are drawn once here, so planets spawned or moved later are not shown.
        CreatePlanets();
    }
    

    // Update is called once per frame
    void Update()
    {
        // Runs every frame in addition to the coroutine, so icons are rebuilt each frame.
        UpdateMap();
    }

    private IEnumerator UpdateMapCoroutine()
    {
        while (true)
        {
            UpdateMap();
            yield return new WaitForSeconds(0.2f);  // Wait for 0.2 seconds
        }
    }
    
    /// <summary>
    /// Only "ShipIcon" tagged icons are removed; planet icons survive, so shipIconPrefab must carry
    /// that tag or icons pile up.
    /// </summary>
    private void UpdateMap()
    {
        // destroy all the map icons
        foreach (GameObject mapIcon in GameObject.FindGameObjectsWithTag("ShipIcon"))
        {
            Destroy(mapIcon);
        }
        
        // update the map
        CreateShips();
    }

    private void CreateShips()
    {
        // create ships map icons
        ships = GameObject.FindGameObjectsWithTag("Ship");
        foreach (GameObject ship in ships)
        {
            if (WorldToMapPosition(ship.transform.position, out Vector2 positionOnMap))
            {
                AddIcon(shipIconPrefab, positionOnMap);
            }
        }
    }

    private void CreatePlanets()
    {
        // create planets map icons
        planets = GameObject.FindGameObjectsWithTag("Planet");
        foreach (GameObject planet in planets)
        {
            if (WorldToMapPosition(planet.transform.position, out Vector2 positionOnMap))
            {
                AddIcon(planetIconPrefab, positionOnMap);
            }
        }
    }
    
    /// <summary>
    /// Maps world units to panel units, e.g. x = 25 with mapSize.x 100 and width 200 gives 50;
    /// anything past half the width is dropped.
    /// </summary>
    private bool WorldToMapPosition(Vector3 worldPosition, out Vector2 positionOnMap)
    {
        // Convert the object's world position to a position on the map
        float mapX = worldPosition.x / mapSize.x * mapPanel.rect.width;
        float mapY = worldPosition.y / mapSize.y * mapPanel.rect.height;
        
        // ignore objects that are out of the map's bounds using rect transform
        if (Mathf.Abs(mapX) > mapPanel.rect.width / 2 || Mathf.Abs(mapY) > mapPanel.rect.height / 2)
        {
            positionOnMap = Vector2.zero;
            return false;
        }
        
        positionOnMap = new Vector2(mapX, mapY);

        return true;
    }

    private void AddIcon(RectTransform iconPrefab, Vector2 position)
    {
        // Create the icon
        RectTransform icon = Instantiate(iconPrefab, mapPanel);

        // Set the icon position
        icon.anchoredPosition = position;
    }
}
