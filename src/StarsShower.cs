using UnityEngine;
using UnityEngine.UI;

public class StarsShower : MonoBehaviour
{
    [SerializeField] private Sprite _complitedStar;
    [SerializeField] private Sprite _closedStar;

    private bool _isInited = false;

    private Image[] _stars;

    private void Awake()
    {
        Init();   
    }

    private void Init ()
    {
        if (!_isInited)
        {
            // Expects at least three children with Image components, in order from the first star
            // to the last.
            _stars = new Image[3];
            for (int __i = 0; __i < _stars.Length; __i++)
            {
                _stars[__i] = transform.GetChild(__i).GetComponent<Image>();
            }
            _isInited = true;
        }
    }

    public void ShowStars (int count)
    {
        Init();
        // A count above 3 would index past the array; BonusSystem caps stars at 3.
        for (int __i = 0; __i < count; __i++)
        {
            _stars[__i].sprite = _complitedStar;
        }
        // The remaining slots are reset to closed so a reused panel shows no stale stars.
        for (int __i = count; __i < _stars.Length; __i++)
        {
            _stars[__i].sprite = _closedStar;
        }
    }
}
