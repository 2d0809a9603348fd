using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// No logic of its own, because Start and Update are empty.
/// </summary>
public class MainMenuStripe : MonoBehaviour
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
