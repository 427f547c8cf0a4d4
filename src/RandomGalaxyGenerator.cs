using UnityEngine;

/// <summary>
/// Scatters stars at random positions, rotations and scales once when the scene starts.
/// </summary>
public class RandomGalaxyGenerator : MonoBehaviour
{
    
    [SerializeField] private GameObject starPrefab;
    
    [SerializeField] private int numberOfStars = 100;

    // Start is called before the first frame update
    void Start()
    {
        GenerateGalaxy();
    }

    // Update is called once per frame
    void Update()
    {
    }
    
    private void GenerateGalaxy()
    {
        for (int i = 0; i < numberOfStars; i++)
        {
            // instantiate star randomly in size and rotation
            GameObject star = Instantiate(starPrefab, new Vector3(Random.Range(-1000, 1000), Random.Range(-1000, 1000), 0), Quaternion.Euler(0f, 0, Random.Range(0, 360)));
            
            // random scale 20 value in it
            float scale = Random.Range(20, 50);
            star.transform.localScale = new Vector3(scale, scale, 1);
        }
    }
}
