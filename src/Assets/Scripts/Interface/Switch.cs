using UnityEngine;

namespace Interfaces.Menu
{
    public class Switch : MonoBehaviour
    {
        [SerializeField] protected GameObject m_On; // shown when the toggle is on
        [SerializeField] protected GameObject m_Off; // shown when the toggle is off

        public bool IsActive
        {
            set
            {
                m_On.SetActive(value);
                m_Off.SetActive(!value);
            }
        }
    }
}
