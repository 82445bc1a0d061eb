using UnityEngine;

namespace Player
{
    /// <summary>
    /// Raises MaxPotions to m_PotionValue only when it is lower and never lowers it; a max of 3
    /// with value 5 becomes 5, while a max of 6 stays 6.
    /// </summary>
    public class IncreaseMaxPotion : ARelic
    {
        [SerializeField] 
        private int m_PotionValue;
        public override void Active(PlayerData player)
        {
            CheckSingleUse();
            if (PlayerData.Instance.Inventory.MaxPotions < m_PotionValue)
            {
                PlayerData.Instance.Inventory.MaxPotions = m_PotionValue;
            }
        }
    }
}
