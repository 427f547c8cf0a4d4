using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// Shares its name with Unity's SceneManager, so the Unity one must be fully qualified here.
/// </summary>
public class SceneManager : MonoBehaviour
{
    // make sceneloader load all scenes
    // Start is called before the first frame update
    void Start()
    {
        // Additive loading keeps this scene and stacks all three on top in this order.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Multiplayer", LoadSceneMode.Additive);
        UnityEngine.SceneManagement.SceneManager.LoadScene("SampleScene", LoadSceneMode.Additive);
        UnityEngine.SceneManagement.SceneManager.LoadScene("SampleScene2", LoadSceneMode.Additive);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
