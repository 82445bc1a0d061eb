/*
 * Raises max life by m_Value, either as a percent of the current max or as a flat amount, and
 * heals by the same amount, with life capped at the new max.
 */
using UnityEngine;

namespace Player
{
    public class MaxLife : ARelic
    {
        [SerializeField]
        protected int m_Value;
        [SerializeField]
        protected bool m_isPercent = true;

        public override void Active(PlayerData player)
        {
            Debug.Log("Relic : Augmente la vie du joueur");
            CheckSingleUse();
            int value = 0;
            if (m_isPercent)
            {
                // Example: MaxLife 80 and m_Value 25 give 20, so max becomes 100 and life 60
                // becomes 80.
                value = player.MaxLife * m_Value/100;
            }
            else
            {
                value = m_Value; 
            }
            player.MaxLife += value;
            
            if (player.Life >= player.MaxLife)
            {
                player.Life = player.MaxLife;
            }
            else
            {
                player.Life += value;
            }
        }
    }
}
