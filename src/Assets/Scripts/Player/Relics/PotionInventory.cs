using UnityEngine;
using Game;

namespace Player
{
    /// <summary>
    /// Adds m_NbPotions to MaxPotions with no upper bound; each activation stacks.
    /// </summary>
    public class PotionInventory : ARelic
    {
        [SerializeField]
        protected int m_NbPotions;

        public override void Active(PlayerData player)
        {
            CheckSingleUse();
            player.Inventory.MaxPotions += m_NbPotions;
        }
    }
}
