using UnityEngine;

/// <summary>
/// Empty component; it adds no behaviour to its object.
/// </summary>
public class Level : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
