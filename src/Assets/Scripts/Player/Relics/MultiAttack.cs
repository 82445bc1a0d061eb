/*
 * Triggers extra weapon attacks on the last enemy the player attacked. With m_HealthPercent 0 it
 * triggers on an m_Percent roll; otherwise it triggers whenever life is at or below that percent
 * of max. m_EnemyType All matches any enemy, and other values match only that type. The attacks
 * run in a coroutine, m_NbAttack times, spaced 0.2 seconds apart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
    public class MultiAttack : ARelic
    {
        [SerializeField]
        protected int m_Percent;
        [SerializeField]
        protected int m_HealthPercent;
        [SerializeField]
        protected Game.EnemyType m_EnemyType;
        [SerializeField]
        protected int m_NbAttack = 1;

        public override void Active(PlayerData player)
        {
            CheckSingleUse();
            // With m_EnemyType All, short-circuiting skips reading LastMobAttack here.
            if (m_EnemyType != Game.EnemyType.All && m_EnemyType != player.LastMobAttack.Type)
                return;
            if (m_HealthPercent == 0)
            {
                if (Random.Range(0, 100) < m_Percent)
                {
                    StartCoroutine(Attack(player));
                    print("Relic double attack");
                }
            }
            else if (player.Life <= ((m_HealthPercent * player.MaxLife) / 100))
            {
                StartCoroutine(Attack(player));
                print("Relic double attack on -"+m_HealthPercent+"% life");
            }
        }

        protected IEnumerator Attack(PlayerData player)
        {
            for (int i = 0; i < m_NbAttack; i++)
            {
                // Each pass waits before attacking, so the first hit lands 0.2 seconds after
                // activation; LastMobAttack is re-read each pass, so a new target receives the
                // later hits.
                yield return new WaitForSeconds(0.2f);
                player.Inventory.Weapon.SkillManager.AttackEnemy(player.LastMobAttack, 0);
            }
        }
    }
}
