/*
 * Keeps a single HUD across scene loads. It shows or hides the main menu, and it starts a level by
 * recording its number in GameManager and then loading the scene with that build index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Calvolor
{
    public class HUD : MonoBehaviour
    {
        public static HUD Instance { get; private set; }

        [SerializeField] private GameObject _mainMenu;

        private void Awake()
        {
            if (Instance)
            {
                DestroyImmediate(gameObject);
                return;
            }

            Instance = this;
            DontDestroyOnLoad(gameObject);
        }

        //The scene build index of a level is its number
        public void LoadLevel(int level)
        {
            _mainMenu.SetActive(false);
            // Set before the load, so the number is already in place while the new scene's objects
            // are built.
            GameManager.Instance.LevelNumber = level;
            SceneManager.LoadScene(level);
        }

        public void LoadMainMenu()
        {
            _mainMenu.SetActive(true);
        }
    }
}
