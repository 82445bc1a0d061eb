using UnityEngine;

namespace Player
{
    /// <summary>
    /// Heals m_HealthPercent of MaxLife, and the Life setter caps the result; with max 100, life 90
    /// and 25%, life becomes 100.
    /// </summary>
    public class Health : ARelic
    {
        [SerializeField]
        protected int m_HealthPercent;

        public override void Active(PlayerData player)
        {
            print("Relic : health player");
            CheckSingleUse();
            player.Life += player.MaxLife * m_HealthPercent/100;
        }
    }
}
