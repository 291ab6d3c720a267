using UnityEngine;
using calvolor.services;
//Score for level 
public class BonusSystem : MonoBehaviour
{
    #region Fields

    [SerializeField] private bool _isComplited = false;

    //Current stars of score for level 
    private int _currentStars = 0;
    [SerializeField] private int _maxStarts = 3;

    [SerializeField] private int _currentLevel = -1;
    #endregion

    #region Properties

    //True when the end point of the level was reached
    public bool IsComplited { get { return _isComplited; } set { _isComplited = value; } }

    //Current stars of score for level 
    public int CurrentStars { get { return _currentStars; } }

    //Current level num. 
    public int CurrentLevel { get { return _currentLevel; } }

    #endregion

    #region Methods

    //Add one star at score, if score equal max it not changed
    public void AddStar()
    {
        // Stars cap at the maximum, so extra pickups after 3 change nothing.
        if(_currentStars < _maxStarts)
        _currentStars++;
    }

    //Method for save level date. If you have new rating for level, it was saved
    public void UpdateDate ()
    {
        if (ServiceManager.GetInstance())
        {
            ConfigurationService config = ServiceManager.GetInstance().GetService<ConfigurationService>();
            // Zero stars matches no case, so the stored status for this level is left unchanged.
            switch (_currentStars)
            {
                case 1:
                    // A lower rating never replaces a higher one from a previous run.
                    if (config.LevelStatusesCtl[_currentLevel] < LevelStatus.Complited1)
                    config.LevelStatusesCtl[_currentLevel] = LevelStatus.Complited1;
                    break;
                case 2:
                    if (config.LevelStatusesCtl[_currentLevel] < LevelStatus.Complited2)
                    config.LevelStatusesCtl[_currentLevel] = LevelStatus.Complited2;
                    break;
                case 3:
                    config.LevelStatusesCtl[_currentLevel] = LevelStatus.Complited3;
                    break;
            }

            // The bounds check keeps the last level from indexing past the array; only a closed
            // next level is opened, so a rated one is never reset.
            if(config.LevelStatusesCtl.Length > _currentLevel+1 )
                if(config.LevelStatusesCtl[_currentLevel + 1] == LevelStatus.Closed)
                    config.LevelStatusesCtl[_currentLevel + 1] = LevelStatus.Opened;
        }
        else
        {
            // Without the service manager nothing is saved and the next level stays locked.
            Debug.LogError("Need add service manager");
        }
    }
    #endregion
}
