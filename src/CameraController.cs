using UnityEngine;

/// <summary>
/// Empty behaviour; the class name differs from the file name, which Unity needs to match to attach
/// the script.
/// </summary>
public class CameraController : MonoBehaviour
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
