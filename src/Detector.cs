using UnityEngine;

/// <summary>
/// Empty component: both Unity callbacks do nothing, so attaching it has no effect.
/// </summary>
public class Detector : MonoBehaviour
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
