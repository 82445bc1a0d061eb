/*
 * Adds m_CritValue to the player's crit chance, which HasCrit adds to the weapon's crit when
 * rolling, and shows pendant 0.
 */
using UnityEngine;

namespace Player
{
    public class Critique : ARelic
    {
        [SerializeField] 
        protected int m_CritValue;
        public override void Active(PlayerData player)
        {
            CheckSingleUse();
            PlayerData.Instance.Crit += m_CritValue;
            PlayerData.Instance.Inventory.SwitchPendentif(0);
        }
    }
}
