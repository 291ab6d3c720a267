/*
 * Holds one level's rating and finished value under PlayerPrefs keys made from the level number,
 * such as Level3Rating. A new instance reads them, SaveLevelData writes them back, and a key never
 * set reads as 0.
 */
using UnityEngine;

namespace Calvolor
{
    //Saved result of one level, kept in PlayerPrefs
    public class LevelData
    {
        private readonly int _level;

        public int Rating { get; set; }
        public int Finished { get; set; }

        public LevelData(int level)
        {
            _level = level;
            Rating = PlayerPrefs.GetInt("Level" + _level + "Rating");
            Finished = PlayerPrefs.GetInt("Level" + _level + "Finished");
        }

        public void SaveLevelData()
        {
            PlayerPrefs.SetInt("Level" + _level + "Rating", Rating);
            PlayerPrefs.SetInt("Level" + _level + "Finished", Finished);
            PlayerPrefs.Save();
        }
    }
}
