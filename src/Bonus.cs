/*
 * When a Player-tagged collider enters, this adds one star, hides the pickup so it can't be taken
 * twice, and fires _onBonus.
 */
using UnityEngine;
using UnityEngine.Events;

public class Bonus : MonoBehaviour
{
    [SerializeField] private BonusSystem _bonusSystem;
    [SerializeField] private UnityEvent _onBonus;

    //Increase bonus counter
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            _bonusSystem.AddStar();
            gameObject.SetActive(false);
            _onBonus.Invoke();
        }
    }
}
