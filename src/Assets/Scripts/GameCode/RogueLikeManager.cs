/*
 * Component whose Start and Update hooks contain no code.
 */
using UnityEngine;

public class RogueLikeManager : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
