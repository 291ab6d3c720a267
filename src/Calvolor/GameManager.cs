/*
 * Keeps a single GameManager across scene loads. It holds the number of the level being played and
 * a LevelData for each of the eight levels, each read from PlayerPrefs when the first instance
 * wakes.
 */
using UnityEngine;
using calvolor.services;

namespace Calvolor
{
    public class GameManager : MonoBehaviour
    {
        public static GameManager Instance { get; private set; }

        //Level being played, counted from 1
        public int LevelNumber { get; set; }

        //Saved data of each level, at index level - 1
        public LevelData[] LevelData { get; private set; }

        private void Awake()
        {
            // A later copy destroys itself at once, so the first one's level number and level data
            // are kept.
            if (Instance)
            {
                DestroyImmediate(gameObject);
                return;
            }

            Instance = this;
            DontDestroyOnLoad(gameObject);
            LevelData = new LevelData[ConfigurationService.LevelsCount];
            for (int i = 0; i < LevelData.Length; i++)
            {
                LevelData[i] = new LevelData(i + 1);
            }
        }
    }
}
