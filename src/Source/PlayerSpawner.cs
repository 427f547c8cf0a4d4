/*
 * Hides the assigned menu, then starts the game on the GameStateNB singleton, passing 300f.
 */
using UnityEngine;

namespace Source
{
    public class PlayerSpawner : MonoBehaviour
    {
        [SerializeField] private GameObject menu;

        public void StartGame()
        {
            menu.SetActive(false);
            GameStateNB.GetInstance().StartGame(300f);
        }
      
    }
}
