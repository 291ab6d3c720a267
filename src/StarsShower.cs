/*
 * Shows a rating as three star images, using the completed sprite for the first count stars and
 * the closed sprite for the rest.
 */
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

    /// <summary>
    /// The first three children must carry Image components. ShowStars also calls Init, so it works
    /// even if another object's Awake calls it before this one's.
    /// </summary>
    private void Init ()
    {
        if (!_isInited)
        {
            _stars = new Image[3];
            for (int i = 0; i < _stars.Length; i++)
            {
                _stars[i] = transform.GetChild(i).GetComponent<Image>();
            }
            _isInited = true;
        }
    }

    public void ShowStars (int count)
    {
        Init();
        // With count 2, stars 0 and 1 become completed and star 2 closed; count should stay
        // between 0 and 3.
        for (int i = 0; i < count; i++)
        {
            _stars[i].sprite = _complitedStar;
        }
        for (int i = count; i < _stars.Length; i++)
        {
            _stars[i].sprite = _closedStar;
        }
    }
}
