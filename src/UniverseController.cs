using Unity.Netcode;
using UnityEngine;

public class UniverseController : MonoBehaviour
{
    /// <summary>
    /// Spawns planets at random in a box centred on the origin sized by UniverSize.
    /// </summary>
    [SerializeField] private GameObject Cointainer;
    
    public GameObject PlanetPrefab;
    
    public int maxPlanetsInUniverse = 8;
    
    public Vector2 UniverSize = new Vector2(10, 10);
    

    private void Awake()
    {
        // Runs in Awake, so planets exist before MapView's Start draws planet icons.
        CreatePlanetsServerRpc();
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    public void CreatePlanetsServerRpc()
    {
        // Create planets
        for (int i = 0; i < maxPlanetsInUniverse; i++)
        {
            // Instantiate planet without parent change
            GameObject planet = Instantiate(PlanetPrefab, Cointainer.transform);

            // Explicitly set the parent to the container
            planet.transform.parent = Cointainer.transform;

            // Random position within universe size
            float x = Random.Range(-UniverSize.x / 2, UniverSize.x / 2);
            float y = Random.Range(-UniverSize.y / 2, UniverSize.y / 2);
            planet.transform.position = new Vector3(x, y, 0);

            // Customize planet properties
            PlanetController planetController = planet.GetComponent<PlanetController>();
            // Ids are drawn from 0 to 999 at random, so two planets can share an id.
            planetController.planetID = "Planet " + Random.Range(0, 1000).ToString();
            // Sets the size after positioning; InitPlanet then restores the default colour.
            planetController.SetPlanetSize(Random.Range(0.3f, 1f));
            planetController.InitPlanet();
        }
    }

}
