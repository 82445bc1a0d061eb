using UnityEngine;

namespace Interfaces
{
    /// <summary>
    /// Declares no members; all behaviour comes from MonoBehaviour.
    /// </summary>
    public class RelicListManager : MonoBehaviour
    {
    }
}
