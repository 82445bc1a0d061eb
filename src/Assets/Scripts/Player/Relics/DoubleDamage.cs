/*
 * Rolls 0 to 99; at or below m_Percent, which is m_Percent + 1 values out of 100, it calls
 * AttackEnemy on the SkillManager of the last enemy that hurt the player, passing the player.
 * CheckSingleUse runs even when the roll fails.
 */
using UnityEngine;

namespace Player
{
    public class DoubleDamage : ARelic
    {
        [SerializeField]
        protected int m_Percent;

        public override void Active(PlayerData player)
        {
            CheckSingleUse();
            if (Random.Range(0, 100) <= m_Percent)
            {
                print("Relic Double damage");
                player.LastMobHurtPlayer.SkillManager.AttackEnemy(player, 0);
            }
        }
    }
}
