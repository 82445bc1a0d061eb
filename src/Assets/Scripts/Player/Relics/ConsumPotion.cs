/*
 * Adds m_NbPotion potions without exceeding the inventory's MaxPotions.
 */
using UnityEngine;

namespace Player
{
    public class ConsumPotion : ARelic
    {
        [SerializeField] 
        private int m_NbPotion;
        
        public override void Active(PlayerData player)
        {
            CheckSingleUse();
            // Example: with 3 potions, m_NbPotion 2 and a max of 4, the sum 5 is over the max, so
            // the count becomes 4. With a max of 5, the else branch gives 5.
            if (PlayerData.Instance.Inventory.NbPotions + m_NbPotion > PlayerData.Instance.Inventory.MaxPotions)
            {
                PlayerData.Instance.Inventory.NbPotions = PlayerData.Instance.Inventory.MaxPotions;
            }
            else
            {
                PlayerData.Instance.Inventory.NbPotions += m_NbPotion;
            }
        }
    }
}
