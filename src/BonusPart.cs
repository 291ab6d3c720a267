using UnityEngine;
//that script using like bonus
public class BonusPart : MonoBehaviour
{
    [SerializeField] private BonusPartBuilder _bonusPartBuilder;

    //Add part of star
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // Hiding the part after counting it means each fragment counts once.
            _bonusPartBuilder.AddPart();
            this.gameObject.SetActive(false);
        }
    }
}
