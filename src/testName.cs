using Unity.Netcode;
using UnityEngine;
using TMPro;


/// <summary>
/// Shows the parent planet's id as text, so it must be a child of a PlanetController.
/// </summary>
public class testName : MonoBehaviour
{
    private TextMeshPro textMeshPro;

    void Start()
    {
        textMeshPro = GetComponent<TextMeshPro>();
    }

    // Update is called once per frame
    void Update()
    {
        // have planet id as text
        textMeshPro.text = transform.parent.GetComponent<PlanetController>().planetID;
    }
}
