using UnityEngine;

/// <summary>
/// Derives from MonoBehaviour only, not ARelic; Start and Update are empty.
/// </summary>
public class CrabScepter1 : MonoBehaviour
{
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
