using UnityEngine;

namespace Interface
{
    /// <summary>
    /// Declares no members; all behaviour comes from MonoBehaviour.
    /// </summary>
    public class Popup : MonoBehaviour
    {
    }
}
