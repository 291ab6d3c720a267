using UnityEngine;

//Class who count Collectable Bonus
public class BonusPartBuilder : MonoBehaviour
{
    [SerializeField] private BonusSystem _bonusSystem;
    private int _currentPart = 0;

    [SerializeField] private int _partForStar = 3;

    //Add part and add star, if it parts count == need number for star 
    public void AddPart ()
    {
        // Fragments carry over between stars; with 3 per star, five pickups give one star and
        // leave 2 counted.
        _currentPart++;
        if (_currentPart >= _partForStar)
        {
            _bonusSystem.AddStar();
            // The count resets to zero rather than subtracting, so any excess over the threshold
            // is dropped.
            _currentPart = 0;
        }
    }
}
