/*
 * Raises weapon skill damage by m_Percent of its current value. The multiplication runs before the
 * division, so 25 * 10 / 100 adds 2.
 */
using UnityEngine;

namespace Player
{
    public class Damage : ARelic
    {
        [SerializeField]
        protected int m_Percent;

        public override void Active(PlayerData player)
        {
            CheckSingleUse();
            print("Active change damage relic");
            player.Inventory.Weapon.SkillManager.Damage += player.Inventory.Weapon.SkillManager.Damage * m_Percent / 100;
        }
    }
}
