/*
 * Shows whether the level was completed or failed and handles the result buttons for next level,
 * retry and menu. The text and the win or lose panel follow BonusSystem.IsComplited. Init runs
 * from whichever comes first, Awake or ShowState, since EndLevelUI may call ShowState before this
 * Awake.
 */
using Calvolor;
using calvolor.services;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[RequireComponent(typeof (Text))]
public class StateShower : MonoBehaviour
{
    [SerializeField] private BonusSystem _bonusSystem;

    [SerializeField] private GameObject _winPanel;
    [SerializeField] private GameObject _losePanel;
    [SerializeField] private GameObject _endPanel;


    [SerializeField] private string _compliteState = "Level Complited";
    [SerializeField] private string _failState = "Level Failed";

    private Text _text;
    private bool _isInited = false;

    private void Awake()
    {
        Init();
    }

    private void Init ()
    {
        if (!_isInited)
        {
            _text = GetComponent<Text>();
            _isInited = true;
        }
    }

    public void ShowState ()
    {
        Init();
        _text.text = _bonusSystem.IsComplited == false? _failState : _compliteState;
        _winPanel.SetActive(_bonusSystem.IsComplited);
        _losePanel.SetActive(!_bonusSystem.IsComplited);
    }

    public void NextLevel ()
    {
        // The end panel is hidden before HUD loads the following level.
        _endPanel.SetActive(false);
        // The last level, 8, wraps back to level 1.
        if (GameManager.Instance.LevelNumber != ConfigurationService.LevelsCount)
            HUD.Instance.LoadLevel(GameManager.Instance.LevelNumber + 1);
        else if (GameManager.Instance.LevelNumber == ConfigurationService.LevelsCount)
            HUD.Instance.LoadLevel(1);
    }
    
    public void AgainLevel ()
    {
        // Reloads by build index equal to the level number, so scene build indices must match
        // level numbers.
        SceneManager.LoadScene(GameManager.Instance.LevelNumber);
    }

    public void ToMenu ()
    {
        // Music switches to clip 0 before the menu scene loads.
        AudioManager.Instance.StopSounds(0);
        AudioManager.Instance.PlayMusics(AudioManager.Instance.Clips[0]);
        SceneManager.LoadScene("Menu");
        SceneManager.SetActiveScene(SceneManager.GetSceneByBuildIndex(0));
        // HUD.Instance is then told to show the main menu.
        HUD.Instance.LoadMainMenu();
    }
}
