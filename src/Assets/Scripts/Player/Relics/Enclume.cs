using UnityEngine;

namespace Player
{
    /// <summary>
    /// Adds m_value to the player's WeaponEffect value; each activation stacks.
    /// </summary>
    public class Enclume : ARelic
    {
        [SerializeField] 
        private int m_value;
        public override void Active(PlayerData player)
        {
            CheckSingleUse();
            PlayerData.Instance.WeaponEffect += m_value;
        }
    }
}
