using UnityEngine;
using Game;

namespace Player
{
    /// <summary>
    /// Adds m_Percent of the player's last coin change as bonus coins, which in turn sets LastGain
    /// to that bonus; a last gain of 50 at 20% adds 10.
    /// </summary>
    public class GoldGain : ARelic
    {
        [SerializeField]
        protected int m_Percent;

        public override void Active(PlayerData player)
        {
            CheckSingleUse();
            print("Gold relic : Augmente les gains de " + m_Percent);
            player.Coin += player.LastGain * m_Percent / 100;
        }
    }
}
