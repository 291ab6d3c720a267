/*
 * Ends a level by two routes that share _isEnded, so the results open once. Reaching the end point
 * marks the level completed and opens the results after 1.5 seconds; EndGame opens them at once as
 * a failure. Both save the rating through UpdateDate first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EndLevel : MonoBehaviour
{

    [SerializeField] private BonusSystem _bonusSystem;
    [SerializeField] private EndLevelUI _endLevelUi;
  

    private bool _isEnded = false;
    //At end trigger colaider call this method, call ui, and set data
    public void OnEndPoint()
    {
        if (!_isEnded)
        {
            AudioManager.Instance.PlaySounds(AudioManager.Instance.Clips[3]);
            _bonusSystem.IsComplited = true;
            _isEnded = true;
            StartCoroutine(WaitEndGame());
        }
    }
    public void EndGame()
    {
        // EndGame runs only if the end point hasn't been reached, so a completion already in
        // progress is not overridden.
        if (!_bonusSystem.IsComplited && !_isEnded)
        {
            _bonusSystem.UpdateDate();

            _endLevelUi.gameObject.SetActive(true);
            _isEnded = true;
        }
    }
    IEnumerator WaitEndGame()
    {
        yield return new WaitForSeconds(1.5f);
        _bonusSystem.UpdateDate();

        _endLevelUi.gameObject.SetActive(true);
        yield return null;
    }
}
