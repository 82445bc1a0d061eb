/*
 * Caps potions at two and trims any excess carried, then adds 20% of GetCurrentAttack as passive
 * attack; an attack of 37 gives 740 / 100 = 7.
 */
using UnityEngine;

namespace Player
{
    public class BoursePerce : ARelic
    {
        public override void Active(PlayerData player)
        {
            CheckSingleUse();
            PlayerData.Instance.Inventory.MaxPotions = 2;
            if (PlayerData.Instance.Inventory.NbPotions > 2)
            {
                PlayerData.Instance.Inventory.NbPotions = 2;
            }

            int passive = (PlayerData.Instance.GetCurrentAttack() * 20) / 100;
            PlayerData.Instance.PassiveAttaque += passive;
        }
    }
}
