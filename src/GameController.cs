using UnityEngine;


/// <summary>
/// Holds no behaviour yet; spawning, movement and pooling are handled by the other scripts.
/// </summary>
public class GameController : MonoBehaviour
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
