/*
 * When the results panel first becomes active, shows the earned stars, stores a better rating and
 * the finished flag in the current level's GameManager data, saves it, shows the win or lose
 * state, then plays a clip and calls StopSounds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Calvolor;

public class EndLevelUI : MonoBehaviour
{
    [SerializeField] private BonusSystem _bonusSystem;
    [SerializeField] private StarsShower _starsShower;
    [SerializeField] private StateShower _stateShower;

    [SerializeField] private AudioClip _audioClip;

    private void Awake ()
    {
        _starsShower.ShowStars(_bonusSystem.CurrentStars);

        // Level numbers start at 1 while LevelData starts at 0, hence the -1. Only a better rating
        // replaces the saved one.
        if (_bonusSystem.CurrentStars > GameManager.Instance.LevelData[GameManager.Instance.LevelNumber - 1].Rating)
        GameManager.Instance.LevelData[GameManager.Instance.LevelNumber - 1].Rating = _bonusSystem.CurrentStars;

        _stateShower.ShowState();
        // Finished is only ever set to 1 here, so a failed replay keeps an earlier completion.
        if (_bonusSystem.IsComplited == true)
            GameManager.Instance.LevelData[GameManager.Instance.LevelNumber-1].Finished = 1;

        GameManager.Instance.LevelData[GameManager.Instance.LevelNumber - 1].SaveLevelData();

        AudioManager.Instance.PlaySounds(AudioManager.Instance.Clips[4]);

        AudioManager.Instance.StopSounds(4);
    }
}
